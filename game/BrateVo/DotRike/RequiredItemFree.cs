/*
 * Requirement variant tagged Free that carries a daily limit count, which is zero when the
 * constructor gets no argument.
 */
namespace BrateVo.DotRike
{
    public partial class RequiredItemFree : RequiredItem
    {
        public override RequiredItemType Discriminator => RequiredItemType.Free;

        public int DailyLimitCount { get; set; }

        public RequiredItemFree(int dailyLimitCount = 0)
        {
            DailyLimitCount = dailyLimitCount;
        }
    }
}
