/*
 * A drama action naming an optional background image by integer id, next to the inherited
 * duration. It registers as a child type under the BackgroundImage code, which matches its
 * Discriminator override and the mapping in DramaAction.New. Both fields are registered with the
 * flag set to true, and both are handled by the object accessors and the numeric accessors alike.
 * It has no nested records, so the base SetRepository applies.
 */
using WelneLio.Inventories;

using GeneratedCommon.Drama;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 背景画像の情報
    /// </summary>
    public class DramaActionBackgroundImage : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// 継承テーブルの識別コードのプロパティ
        /// </summary>
        public override DramaActionType Discriminator => 
            DramaActionType.BackgroundImage;
        /// <summary>
        /// Null when no image is set. Index 1 in every accessor here.
        /// </summary>
        public int? ImageId {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DramaActionBackgroundImage
            (
                double? duration = default( double? ),
                int? imageId = default( int? )
            ) : base( duration: default( double? ) )
        {
            // Overwrites the null duration that the base constructor was given.
            this.Duration = duration;
            this.ImageId = imageId;
            
        }

        static DramaActionBackgroundImage()
        {
            var b = typeof( DramaActionBackgroundImage );
            var disc = (int?)DramaActionType.BackgroundImage;
            // image_id at index 1 must keep matching case 1 in all four accessors below.
            TypeRepository.Register(
                b,
                new MergedChildTypeInfo(
                    typeof( DramaActionBackgroundImage ),
                    new RecordFieldInfo[]{
                        new RecordFieldInfo ( typeof( double? ), "duration", 0, true  ), 
                        new RecordFieldInfo ( typeof( int? ), "image_id", 1, true  )
                    },
                    -653196860,
                    () => new DramaActionBackgroundImage( default( double? ), default( int? ) ),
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
                return ImageId;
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
            // Unlike the color and effect actions, index 1 is numeric here, so it is readable as a
            // Number.
            case 1:
                return (Number)ImageId;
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
                // (int?) accepts a boxed int or null. A boxed long or any other type throws
                // InvalidCastException.
                ImageId = (int?)value;
                break;
            default:
                break;
            }
        }
        void IRecordNumberAccessor.SetNumber( int index, Number value )
        {
            switch ( index )
            {
            case  0:
                Duration = (double?)value;
                break;
            case  1:
                // The Number-to-int? conversion is the counterpart of the GetNumber case above, so
                // a value read at index 1 can be written back there.
                ImageId = (int?)value;
                break;
            default:
                return;
            }
        }
    }
}
