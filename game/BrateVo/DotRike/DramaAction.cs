/*
 * Abstract base of the drama actions. It holds the optional Duration shared by all of them and
 * maps discriminator codes to concrete action classes. New turns a DramaActionType into an empty
 * instance of the matching subclass, and the static constructor registers the base together with
 * the list of subclass types. Each subclass shown overrides Discriminator and registers itself
 * under that same code, so the code in New, the override and the child registration stay in step.
 * The index accessors here cover only index 0, the duration; subclasses re-declare the interfaces
 * to add their own fields.
 */
using WelneLio.Inventories;

using GeneratedCommon.Drama;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ドラマのアクションの情報
    /// </summary>
    public abstract class DramaAction : IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent< MasterRepository >
    {
        /// <summary>
        /// 継承テーブルの識別コードのプロパティ
        /// </summary>
        public virtual DramaActionType Discriminator => 
            default( DramaActionType );
        /// <summary>
        /// Null when the action has no duration. It sits at index 0 in the base registration and in
        /// each child registration shown.
        /// </summary>
        public double? Duration {
            get; set;
        }

        /// <summary>
        /// Protected so that subclasses forwarding the repository to nested records can assign it
        /// directly in their own SetRepository.
        /// </summary>
        protected MasterRepository _masters = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DramaAction
            (
                double? duration = default( double? )
            )
        {
            this.Duration = duration;
            
        }

        /// <summary>
        /// 識別コードからインスタンスを生成
        /// </summary>
        public static DramaAction New( DramaActionType disc )
        {
            // Each case returns a fresh instance with default field values. A code with no case,
            // such as an integer cast to DramaActionType that names no member, falls through to
            // the default branch and yields a DramaActionShowActor rather than an exception.
            switch ( disc )
            {
            case DramaActionType.ShowActor:
                return new DramaActionShowActor();
            case DramaActionType.HideActor:
                return new DramaActionHideActor();
            case DramaActionType.EffectActor:
                return new DramaActionEffectActor();
            case DramaActionType.EffectDisplay:
                return new DramaActionEffectDisplay();
            case DramaActionType.MessageWindow:
                return new DramaActionMessageWindow();
            case DramaActionType.EffectMessageWindow:
                return new DramaActionEffectMessageWindow();
            case DramaActionType.BackgroundColor:
                return new DramaActionBackgroundColor();
            case DramaActionType.BackgroundImage:
                return new DramaActionBackgroundImage();
            case DramaActionType.PlayMusic:
                return new DramaActionPlayMusic();
            case DramaActionType.StopMusic:
                return new DramaActionStopMusic();
            case DramaActionType.PlaySoundEffect:
                return new DramaActionPlaySoundEffect();
            case DramaActionType.StopSoundEffect:
                return new DramaActionStopSoundEffect();
            case DramaActionType.StopAllSoundEffects:
                return new DramaActionStopAllSoundEffects();
            case DramaActionType.Exit:
                return new DramaActionExit();
            case DramaActionType.LoadSection:
                return new DramaActionLoadSection();
            case DramaActionType.BranchSection:
                return new DramaActionBranchSection();
            case DramaActionType.ShowNarration:
                return new DramaActionShowNarration();
            default:
                return new DramaActionShowActor();
            }
        }

        static DramaAction()
        {
            // ts lists the same seventeen subclasses that New can create. Adding an action type
            // means extending this array, the switch in New and the enum together.
            var b = typeof( DramaAction );
            var ts = new[]{
                typeof( DramaActionShowActor ),
                typeof( DramaActionHideActor ),
                typeof( DramaActionEffectActor ),
                typeof( DramaActionEffectDisplay ),
                typeof( DramaActionMessageWindow ),
                typeof( DramaActionEffectMessageWindow ),
                typeof( DramaActionBackgroundColor ),
                typeof( DramaActionBackgroundImage ),
                typeof( DramaActionPlayMusic ),
                typeof( DramaActionStopMusic ),
                typeof( DramaActionPlaySoundEffect ),
                typeof( DramaActionStopSoundEffect ),
                typeof( DramaActionStopAllSoundEffects ),
                typeof( DramaActionExit ),
                typeof( DramaActionLoadSection ),
                typeof( DramaActionBranchSection ),
                typeof( DramaActionShowNarration ),
            };
            // The base field list holds only duration at index 0. Each child list repeats it at
            // that index before adding its own fields.
            TypeRepository.Register(
                b,
                new MergedBaseTypeInfo(
                    typeof( DramaAction ),
                    new RecordFieldInfo[]{
                        new RecordFieldInfo ( typeof( double? ), "duration", 0, true  )
                    },
                    2128260547,
                    ts,
                    null
                )
            );
        }

        /// <summary>
        /// Only index 0 is known here. Subclasses re-implement the interface, so a call through
        /// IRecordAccessor on a subclass instance reaches the subclass version, not this one.
        /// </summary>
        object IRecordAccessor.Get( int index )
        {
            switch( index )
            {
            case 0:
                return Duration;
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

        /// <summary>
        /// The (double?) cast accepts a boxed double or null. A boxed value of any other type, such
        /// as an int, throws InvalidCastException.
        /// </summary>
        void IRecordAccessor.Set( int index, object value )
        {
            switch( index )
            {
            case 0:
                Duration = (double?)value;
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
            default:
                return;
            }
        }

        protected MasterRepository MasterRepository => _masters;

        /// <summary>
        /// 参照セット
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository( MasterRepository repository )
        {
            // Only stores the repository. Subclasses without nested records inherit this
            // implementation as it is. Those with nested records, such as DramaActionBranchSection
            // and DramaActionEffectActor, re-implement it so the repository also reaches their
            // children.
            _masters = repository;
        }
    }
}
