/*
 * Maps a status type to the ability type named as blocking that status, returning null when there
 * is none.
 */
namespace BrateVo.DotRike
{
    public static class StatusTypeExtensions
    {
        /// <summary>
        /// 指定したステータス異常に対応するガード系アビリティを返す。対応がない場合は null が返される。
        /// </summary>
        public static AbilityType? ToGuardAbilityType(this StatusType type)
        {
            // Ten statuses have a match; PersistentPoison maps to NoEffectPoison rather than to a
            // NoEffectStatus name, and EnemyCaptureSuccessRateUp maps to
            // NoEffectEnemyCaptureSuccessRateUp.
            switch (type)
            {
                case StatusType.Blindness:
                    return AbilityType.NoEffectStatusBlindness;
                case StatusType.DeepSleep:
                    return AbilityType.NoEffectStatusDeepSleep;
                case StatusType.Confusion:
                    return AbilityType.NoEffectStatusConfusion;
                case StatusType.DoubleSpeed:
                    return AbilityType.NoEffectStatusDoubleSpeed;
                case StatusType.HalfSpeed:
                    return AbilityType.NoEffectStatusHalfSpeed;
                case StatusType.Seal:
                    return AbilityType.NoEffectStatusSeal;
                case StatusType.PersistentPoison:
                    return AbilityType.NoEffectPoison;
                case StatusType.Shadowbind:
                    return AbilityType.NoEffectStatusShadowbind;
                case StatusType.TimeBomb:
                    return AbilityType.NoEffectStatusTimeBomb;
                case StatusType.EnemyCaptureSuccessRateUp:
                    return AbilityType.NoEffectEnemyCaptureSuccessRateUp;
            }

            // Every status not listed above falls through to null, including any later added to
            // StatusType, so callers must handle a missing guard ability.
            return null;
        }
    }
}
