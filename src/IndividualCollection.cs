/*
 * Typed list of Individual objects built on CollectionBase, indexed by position.
 */
namespace OptimizingProjectLength_Library
{
    public class IndividualCollection : System.Collections.CollectionBase
    {
        public IndividualCollection()
        {
        }

        public void Add(Individual individual)
        {
            this.List.Add(individual);
        }

        public Individual this[int key]
        {
            get
            {
                // Add and the setter take only Individual, so this cast holds for items stored
                // through them.
                return (Individual)(this.List[key]);
            }

            set
            {
                this.List[key] = value;
            }
        }
    }
}
