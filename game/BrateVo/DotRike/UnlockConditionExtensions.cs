/*
 * Returns the product master tied to a paid unlock condition, and null when the condition is null
 * or of any other type.
 */
namespace BrateVo.DotRike
{
    public static class UnlockConditionExtensions
    {
        public static ProductMaster GetUnlockingForProductMaster(this UnlockCondition unlockCondition)
        {
            if (unlockCondition != null && unlockCondition.Discriminator == UnlockConditionType.Paid)
            {
                return ((UnlockConditionPaid)unlockCondition).ProductMaster;
            }
            return null;
        }
    }
}
