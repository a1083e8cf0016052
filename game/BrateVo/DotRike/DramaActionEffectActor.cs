/*
 * A drama action that applies an effect to an actor. It pairs a PortraitAlignment and a
 * DramaActorDisplay with the inherited duration. It registers as a child type under the
 * EffectActor code, matching its Discriminator override and DramaAction.New. The numeric accessors
 * treat the alignment enum as a number through its int value. Because the actor display is a
 * nested record, it re-implements SetRepository to forward the repository to it.
 */
using WelneLio.Inventories;

using GeneratedCommon.Dependency;
using GeneratedCommon.Drama;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 俳優のエフェクトの情報
    /// </summary>
    public class DramaActionEffectActor : DramaAction, IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent< MasterRepository >
    {
        /// <summary>
        /// 継承テーブルの識別コードのプロパティ
        /// </summary>
        public override DramaActionType Discriminator => 
            DramaActionType.EffectActor;
        /// <summary>
        /// Index 1. It is registered with the flag set to true and handled by the numeric accessors
        /// through its int value.
        /// </summary>
        public PortraitAlignment Alignment {
            get; set;
        }
        /// <summary>
        /// Index 2. It is object-valued and null after construction with defaults.
        /// </summary>
        public DramaActorDisplay Actor {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DramaActionEffectActor
            (
                double? duration = default( double? ),
                PortraitAlignment alignment = default( PortraitAlignment ),
                DramaActorDisplay actor = default( DramaActorDisplay )
            ) : base( duration: default( double? ) )
        {
            // The base constructor received null, so the caller's duration is applied here.
            this.Duration = duration;
            this.Alignment = alignment;
            this.Actor = actor;
            
        }

        static DramaActionEffectActor()
        {
            var b = typeof( DramaActionEffectActor );
            var disc = (int?)DramaActionType.EffectActor;
            // The three indices registered here (duration 0, alignment 1, actor 2) are the cases
            // used by every accessor below.
            TypeRepository.Register(
                b,
                new MergedChildTypeInfo(
                    typeof( DramaActionEffectActor ),
                    new RecordFieldInfo[]{
                        new RecordFieldInfo ( typeof( double? ), "duration", 0, true  ), 
                        new RecordFieldInfo ( typeof( PortraitAlignment ), "alignment", 1, true  ), 
                        new RecordFieldInfo ( typeof( DramaActorDisplay ), "actor", 2, false  )
                    },
                    -823710915,
                    () => new DramaActionEffectActor( default( double? ), default( PortraitAlignment ), default( DramaActorDisplay ) ),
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
                return Alignment;
            case 2:
                return Actor;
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
            case 1:
                // Goes through the underlying int. For example, an alignment whose value is 2
                // becomes the Number for 2, and SetNumber reverses the steps.
                return (Number)(int)Alignment;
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
                // An unboxing cast, so a null value throws instead of resetting the alignment.
                Alignment = (PortraitAlignment)value;
                break;
            case 2:
                Actor = (DramaActorDisplay)value;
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
                // There is no range check, so an integer that names no PortraitAlignment member is
                // still stored.
                Alignment = (PortraitAlignment)(int)value;
                break;
            default:
                return;
            }
        }

        /// <summary>
        /// 参照セット
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository( MasterRepository repository )
        {
            // Stored on the shared base field so that the protected MasterRepository property sees
            // it.
            _masters = repository;
            // Actor is null until set, so forwarding is skipped in that case. Otherwise the
            // repository is handed on with Actor typed as object.
            if ( Actor != null )
                ( (object)Actor ).SetRepository( repository );
        }
    }
}
