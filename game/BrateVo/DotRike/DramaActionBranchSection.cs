/*
 * A drama action holding an array of BranchItem records next to the inherited duration. It
 * registers as a child type under the BranchSection code, matching its Discriminator override and
 * DramaAction.New. Because the items are nested records, it re-implements SetRepository to pass
 * the repository down to them after storing it. The numeric accessors cover only the duration.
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
    /// セクション分岐の情報
    /// </summary>
    public class DramaActionBranchSection : DramaAction, IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent< MasterRepository >
    {
        /// <summary>
        /// 継承テーブルの識別コードのプロパティ
        /// </summary>
        public override DramaActionType Discriminator => 
            DramaActionType.BranchSection;
        /// <summary>
        /// Index 1. It is null on an instance made by the registered factory or by DramaAction.New.
        /// </summary>
        public BranchItem[] Items {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DramaActionBranchSection
            (
                double? duration = default( double? ),
                BranchItem[] items = default( BranchItem[] )
            ) : base( duration: default( double? ) )
        {
            // The base constructor got null, so the caller's duration is set here.
            this.Duration = duration;
            this.Items = items;
            
        }

        static DramaActionBranchSection()
        {
            var b = typeof( DramaActionBranchSection );
            var disc = (int?)DramaActionType.BranchSection;
            // Items is registered at index 1 with the flag set to false, like the other array and
            // object fields. That matches its absence from GetNumber and SetNumber.
            TypeRepository.Register(
                b,
                new MergedChildTypeInfo(
                    typeof( DramaActionBranchSection ),
                    new RecordFieldInfo[]{
                        new RecordFieldInfo ( typeof( double? ), "duration", 0, true  ), 
                        new RecordFieldInfo ( typeof( BranchItem[] ), "items", 1, false  )
                    },
                    -1831321265,
                    () => new DramaActionBranchSection( default( double? ), default( BranchItem[] ) ),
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
            // The array itself is returned, not a copy, so changes made by the caller show up in
            // this action.
            case 1:
                return Items;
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
                // A null value clears the items. An array of another element type throws
                // InvalidCastException.
                Items = (BranchItem[])value;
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

        /// <summary>
        /// 参照セット
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository( MasterRepository repository )
        {
            // Assigning the protected base field here keeps the MasterRepository property correct,
            // because this re-implementation replaces the base one for this class.
            _masters = repository;
            // The null check matters because Items stays null until it is set. Without it,
            // forwarding would be attempted on a null array.
            if ( Items != null )
                Items.SetRepository( repository );
        }
    }
}
