/*
 * A minimal mutable IIdentifiable carrying only an Identity; ItemRemoved uses it to report
 * removals that carry just an id.
 */
namespace WelneLio.Inventories
{
    public class Identifiable : IIdentifiable
    {
        public Identity Id { get; set; }

        public Identifiable()
        {

        }
        public Identifiable(Identity id)
        {
            Id = id;
        }
    }
}
