/*
 * A drama action that applies a DramaEffect to the message window, together with the inherited
 * duration. Its fields and accessors have the same layout as the display effect action. It
 * registers as a child type under the EffectMessageWindow code, which matches its Discriminator
 * override and DramaAction.New. The index accessors cover duration at 0 and the effect at 1; the
 * numeric accessors cover only the duration. The base SetRepository applies.
 */
using WelneLio.Inventories;

using GeneratedCommon.Drama;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// メッセージウィンドウのエフェクトの情報
    /// </summary>
    public class DramaActionEffectMessageWindow : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// 継承テーブルの識別コードのプロパティ
        /// </summary>
        public override DramaActionType Discriminator => 
            DramaActionType.EffectMessageWindow;
        /// <summary>
        /// Index 1. It has the same type as in the display effect action, so only the discriminator
        /// separates the two.
        /// </summary>
        public DramaEffect Effect {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DramaActionEffectMessageWindow
            (
                double? duration = default( double? ),
                DramaEffect effect = default( DramaEffect )
            ) : base( duration: default( double? ) )
        {
            // The base constructor was given null, so the caller's duration is assigned here.
            this.Duration = duration;
            this.Effect = effect;
            
        }

        static DramaActionEffectMessageWindow()
        {
            var b = typeof( DramaActionEffectMessageWindow );
            var disc = (int?)DramaActionType.EffectMessageWindow;
            // Keep these indices aligned with the switch cases below. Duration stays at 0 as in
            // the base registration.
            TypeRepository.Register(
                b,
                new MergedChildTypeInfo(
                    typeof( DramaActionEffectMessageWindow ),
                    new RecordFieldInfo[]{
                        new RecordFieldInfo ( typeof( double? ), "duration", 0, true  ), 
                        new RecordFieldInfo ( typeof( DramaEffect ), "effect", 1, false  )
                    },
                    1291445058,
                    () => new DramaActionEffectMessageWindow( default( double? ), default( DramaEffect ) ),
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
            // Out-of-range indices yield null rather than throwing.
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
                // A value of an unrelated type throws InvalidCastException. Null clears the
                // effect.
                Effect = (DramaEffect)value;
                break;
            default:
                break;
            }
        }
        void IRecordNumberAccessor.SetNumber( int index, Number value )
        {
            // Index 1 is not numeric, so writes to it are ignored.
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
