/*
 * A drama action that carries a Color alongside the inherited duration. It registers as a child
 * type under the BackgroundColor code. That is the same code its Discriminator override returns
 * and that DramaAction.New maps to this class. The index accessors cover duration at 0 and color
 * at 1, while the numeric accessors cover only the duration. It has no nested records, so it uses
 * the base SetRepository.
 */
using WelneLio.Inventories;

using GeneratedCommon.Drama;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 背景色の情報
    /// </summary>
    public class DramaActionBackgroundColor : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// 継承テーブルの識別コードのプロパティ
        /// </summary>
        public override DramaActionType Discriminator => 
            DramaActionType.BackgroundColor;
        public Color Color {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DramaActionBackgroundColor
            (
                double? duration = default( double? ),
                Color color = default( Color )
            ) : base( duration: default( double? ) )
        {
            // The base constructor receives null for duration, so the caller's value is assigned
            // here.
            this.Duration = duration;
            this.Color = color;
            
        }

        /// <summary>
        /// The field indices registered here must match the switch cases below. Duration keeps
        /// index 0 as in the base registration.
        /// </summary>
        static DramaActionBackgroundColor()
        {
            var b = typeof( DramaActionBackgroundColor );
            var disc = (int?)DramaActionType.BackgroundColor;
            TypeRepository.Register(
                b,
                new MergedChildTypeInfo(
                    typeof( DramaActionBackgroundColor ),
                    new RecordFieldInfo[]{
                        new RecordFieldInfo ( typeof( double? ), "duration", 0, true  ), 
                        new RecordFieldInfo ( typeof( Color ), "color", 1, false  )
                    },
                    543865274,
                    () => new DramaActionBackgroundColor( default( double? ), default( Color ) ),
                    disc,
                    null
                )
            );
        }

        /// <summary>
        /// Returns null for any index other than 0 or 1.
        /// </summary>
        object IRecordAccessor.Get( int index )
        {
            switch( index )
            {
            case 0:
                return Duration;
            case 1:
                return Color;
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
                // An unboxing or reference cast, so a value of an unrelated type throws
                // InvalidCastException.
                Color = (Color)value;
                break;
            default:
                break;
            }
        }
        /// <summary>
        /// Index 1 is absent, so a numeric write to the color is ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber( int index, Number value )
        {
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
