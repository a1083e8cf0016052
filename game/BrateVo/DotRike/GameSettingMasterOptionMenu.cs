/*
 * Describes the option menu setting as a GameSettingMaster subtype that holds an id and an array
 * of OptionMenu items, read and written by field index. The static constructor registers both
 * fields with TypeRepository, and the accessor switches use the same indices 0 and 1. The Number
 * accessors cover only the int id. This class implements no repository hook, so the items never
 * receive a repository from it.
 */
using GeneratedCommon.Collections;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Immutable;

namespace BrateVo.DotRike
{
    public partial class GameSettingMasterOptionMenu : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// The fixed OptionMenu value sets this subtype apart from the other GameSettingMaster
        /// subtypes shown.
        /// </summary>
        public override GameSettingMasterType Discriminator
        {
            get { return GameSettingMasterType.OptionMenu; }
        }

        public OptionMenu[] Items { get; set; }

        /// <summary>
        /// Id is assigned after base(0), so the argument wins. Items stays null unless it is
        /// supplied.
        /// </summary>
        public GameSettingMasterOptionMenu(int id = 0, OptionMenu[] items = null)
            :base(0)
        {
            Id = id;
            Items = items;
        }

        /// <summary>
        /// Registers the id and items fields at indices 0 and 1 with a factory that builds an
        /// instance with Id 0 and null Items.
        /// </summary>
        static GameSettingMasterOptionMenu()
        {
            TypeRepository.Register(typeof(GameSettingMasterOptionMenu),
                new MergedChildTypeInfo(
                    typeof(GameSettingMasterOptionMenu),
                    new[] {
                        new RecordFieldInfo(typeof(System.Int32), "id", 0, true),
                        new RecordFieldInfo(typeof(BrateVo.DotRike.OptionMenu[]), "items", 1, false),
                    },
                    -334910333,
                    new Func<object>(() => new GameSettingMasterOptionMenu()),
                    7,
                    null
                )
            ); 
        }

        /// <summary>
        /// Index 1 returns the same array reference, not a copy, so element changes made through it
        /// show up in this record.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
                case 0: return Id;
                case 1: return Items;
                default: return null;
            }
        }

        /// <summary>
        /// Only index 0 has a numeric form; the items array and unknown indices give
        /// default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
                case 0: return Id;
                default: return default(Number);
            }
        }

        /// <summary>
        /// The (int) unboxing throws on null or on a non-int value, while the array cast accepts
        /// null. Any other index is ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch(index)
            {
                case 0: Id = (int)value; break;
                case 1: Items = (BrateVo.DotRike.OptionMenu[])value; break;
            }
        }

        /// <summary>
        /// Index 1 is absent because an array cannot be set from a Number.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
                case 0: Id = (int)value; break;
            }
        }



    } // end of class GameSettingMasterOptionMenu
} // end of namespace BrateVo.DotRike
