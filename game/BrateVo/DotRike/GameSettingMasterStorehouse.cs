/*
 * Carries the default storehouse capacity as a GameSettingMaster subtype whose two int fields are
 * read and written by index. The static constructor registers both fields with TypeRepository at
 * indices 0 and 1, and all four accessors use those indices. Because both fields are ints, the
 * object and Number accessor pairs cover the same indices and differ only in boxing versus the
 * Number conversion.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Immutable;

namespace BrateVo.DotRike
{
    public partial class GameSettingMasterStorehouse : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Returns the fixed Storehouse value that identifies this GameSettingMaster subtype.
        /// </summary>
        public override GameSettingMasterType Discriminator
        {
            get { return GameSettingMasterType.Storehouse; }
        }

        public int DefaultStorehouseCapacity { get; set; }

        /// <summary>
        /// The base gets 0, and Id is then replaced by the argument. Omitting both arguments gives
        /// Id 0 and a capacity of 0.
        /// </summary>
        public GameSettingMasterStorehouse(int id = 0, int defaultStorehouseCapacity = 0)
            :base(0)
        {
            Id = id;
            DefaultStorehouseCapacity = defaultStorehouseCapacity;
        }

        /// <summary>
        /// Registers two int fields with a factory that calls the constructor with its defaults, so
        /// a freshly created instance holds 0 in both fields.
        /// </summary>
        static GameSettingMasterStorehouse()
        {
            TypeRepository.Register(typeof(GameSettingMasterStorehouse),
                new MergedChildTypeInfo(
                    typeof(GameSettingMasterStorehouse),
                    new[] {
                        new RecordFieldInfo(typeof(System.Int32), "id", 0, true),
                        new RecordFieldInfo(typeof(System.Int32), "default_storehouse_capacity", 1, true),
                    },
                    1949637780,
                    new Func<object>(() => new GameSettingMasterStorehouse()),
                    2,
                    null
                )
            ); 
        }

        /// <summary>
        /// Each int is boxed on return. Indices other than 0 and 1 return null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
                case 0: return Id;
                case 1: return DefaultStorehouseCapacity;
                default: return null;
            }
        }

        /// <summary>
        /// Both fields convert to Number; for example, a capacity of 50 at index 1 comes back as
        /// the Number form of 50. Other indices give default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
                case 0: return Id;
                case 1: return DefaultStorehouseCapacity;
                default: return default(Number);
            }
        }

        /// <summary>
        /// The unboxing (int) cast requires a boxed int: a boxed long or a null value throws
        /// instead of converting. Other indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch(index)
            {
                case 0: Id = (int)value; break;
                case 1: DefaultStorehouseCapacity = (int)value; break;
            }
        }

        /// <summary>
        /// Mirrors Set but goes through the explicit Number-to-int conversion, so values reach the
        /// fields without unboxing.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
                case 0: Id = (int)value; break;
                case 1: DefaultStorehouseCapacity = (int)value; break;
            }
        }



    } // end of class GameSettingMasterStorehouse
} // end of namespace BrateVo.DotRike
