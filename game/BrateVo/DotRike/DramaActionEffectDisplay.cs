/*
 * A drama action that applies a DramaEffect to the display, with the inherited duration. It
 * registers as a child type under the EffectDisplay code, which matches its Discriminator override
 * and the mapping in DramaAction.New. The index accessors cover duration at 0 and the effect at 1,
 * while the numeric accessors cover only the duration. With no nested record forwarding of its
 * own, the base SetRepository applies.
 */
using WelneLio.Inventories;

using GeneratedCommon.Drama;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 画面エフェクトの情報
    /// </summary>
    public class DramaActionEffectDisplay : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// 継承テーブルの識別コードのプロパティ
        /// </summary>
        public override DramaActionType Discriminator => 
            DramaActionType.EffectDisplay;
        /// <summary>
        /// Index 1. It shares its type with the message-window effect action, and the discriminator
        /// is what tells the two apart.
        /// </summary>
        public DramaEffect Effect {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DramaActionEffectDisplay
            (
                double? duration = default( double? ),
                DramaEffect effect = default( DramaEffect )
            ) : base( duration: default( double? ) )
        {
            // Replaces the null duration passed to the base constructor.
            this.Duration = duration;
            this.Effect = effect;
            
        }

        static DramaActionEffectDisplay()
        {
            var b = typeof( DramaActionEffectDisplay );
            var disc = (int?)DramaActionType.EffectDisplay;
            // The effect is registered with the flag set to false, which matches its absence from
            // GetNumber and SetNumber.
            TypeRepository.Register(
                b,
                new MergedChildTypeInfo(
                    typeof( DramaActionEffectDisplay ),
                    new RecordFieldInfo[]{
                        new RecordFieldInfo ( typeof( double? ), "duration", 0, true  ), 
                        new RecordFieldInfo ( typeof( DramaEffect ), "effect", 1, false  )
                    },
                    -248412335,
                    () => new DramaActionEffectDisplay( default( double? ), default( DramaEffect ) ),
                    disc,
                    null
                )
            );
        }

        object IRecordAccessor.Get( int index )
        {
            switch( index )
            {
            case 0:
                return Duration;
            case 1:
                return Effect;
            // Any index other than 0 or 1 yields null.
            default:
                return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber( int index )
        {
            switch ( index )
            {
            case  0:
                return (Number)Duration;
            default:
                return default( Number );
            }
        }

        void IRecordAccessor.Set( int index, object value )
        {
            switch( index )
            {
            case 0:
                Duration = (double?)value;
                break;
            case 1:
                // A cast to DramaEffect, so a value of an unrelated type throws
                // InvalidCastException.
                Effect = (DramaEffect)value;
                break;
            default:
                break;
            }
        }
        void IRecordNumberAccessor.SetNumber( int index, Number value )
        {
            // Only the duration is writable as a number. Other indices return without change.
            switch ( index )
            {
            case  0:
                Duration = (double?)value;
                break;
            default:
                return;
            }
        }
    }
}
