/*
 * Requirement variant tagged Ticket that carries a ticket count, which is zero when the
 * constructor gets no argument.
 */
namespace BrateVo.DotRike
{
    public partial class RequiredItemTicket : RequiredItem
    {
        public override RequiredItemType Discriminator => RequiredItemType.Ticket;

        public int TicketCount { get; set; }

        public RequiredItemTicket(int ticketCount = 0)
        {
            TicketCount = ticketCount;
        }
    }
}
