/*
 * Holds one drama record (an id, a title and an array of librettos) and exposes it to generic
 * record code in two ways: through named properties and through index-based accessors. The static
 * constructor registers the field list with TypeRepository. The index given to each field there is
 * the same index that Get, Set, GetNumber and SetNumber switch on, so the two must change
 * together. After a record is filled, SetRepository stores the master repository and hands it down
 * to the librettos.
 */
using WelneLio.Inventories;

using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ドラマのレコード
    /// </summary>
    public class Drama : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, GeneratedCommon.IDependent< MasterRepository >
    {
        /// <summary>
        /// Index 0, and the only field the numeric accessors handle. It is also the only field
        /// registered with the flag set to true.
        /// </summary>
        public int Id {
            get; set;
        }
        public string Title {
            get; set;
        }
        public DramaLibretto[] Librettos {
            get; set;
        }

        /// <summary>
        /// Stays null until SetRepository runs. It is read through the private MasterRepository
        /// property.
        /// </summary>
        protected MasterRepository _masters = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Drama
            (
                int id = default( int ),
                string title = default( string ),
                DramaLibretto[] librettos = default( DramaLibretto[] )
            )
        {
            this.Id = id;
            this.Title = title;
            this.Librettos = librettos;
            
        }

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so the
        /// type is registered before a record of it exists. The registered factory builds an empty
        /// record with id 0 and a null title and null librettos.
        /// </summary>
        static Drama()
        {
            TypeRepository.Register(
                typeof( Drama ),
                new ComplexTypeInfo(
                    typeof( Drama ),
                    new RecordFieldInfo[]{
                        new RecordFieldInfo ( typeof( int ), "id", 0, true  ), 
                        new RecordFieldInfo ( typeof( string ), "title", 1, false  ), 
                        new RecordFieldInfo ( typeof( DramaLibretto[] ), "librettos", 2, false  )
                    },
                    973625787,
                    () => new Drama( 0, null, null ),
                    null
                )
            );
        }

        /// <summary>
        /// An index outside 0 to 2 returns null instead of throwing.
        /// </summary>
        object IRecordAccessor.Get( int index )
        {
            switch( index )
            {
            case 0:
                return Id;
            case 1:
                return Title;
            case 2:
                return Librettos;
            default:
                return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber( int index )
        {
            switch ( index )
            {
            case  0:
                return (Number)Id;
            default:
                return default( Number );
            }
        }

        /// <summary>
        /// The int cast unboxes, so index 0 with a null or non-int value throws. Indices past 2 are
        /// ignored.
        /// </summary>
        void IRecordAccessor.Set( int index, object value )
        {
            switch( index )
            {
            case 0:
                Id = (int)value;
                break;
            case 1:
                Title = (string)value;
                break;
            case 2:
                Librettos = (DramaLibretto[])value;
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
                Id = (int)value;
                break;
            default:
                return;
            }
        }

        /// <summary>
        /// Gives an identity view of the same integer id, so IIdentifiable and the public Id cannot
        /// disagree.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();

        MasterRepository MasterRepository => _masters;

        /// <summary>
        /// 参照セット
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository( MasterRepository repository )
        {
            _masters = repository;
            // Librettos is null on a record made by the registered factory, so the hand-down to
            // the array is skipped in that case.
            if ( Librettos != null )
                Librettos.SetRepository( repository );
        }
    }
}
