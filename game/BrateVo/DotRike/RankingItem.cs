/*
 * Groups the adventure results recorded for one dungeon, identified by its master id. The id at
 * index 0 is the single numeric field, and the results array at index 1 is reached only through
 * Get and Set. SetRepository keeps the MasterRepository and forwards it to the results array when
 * one is present.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class RankingItem: IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;
        public int DungeonMasterId { get; set; }

        public AdventureResult[] Items { get; set; }

        public RankingItem(
            int dungeonMasterId = 0,
            AdventureResult[] items = null)
        {
            DungeonMasterId = dungeonMasterId;
            Items = items;
        }

        static RankingItem()
        {
            TypeRepository.Register(
                typeof(RankingItem),
                new ComplexTypeInfo(
                    typeof(RankingItem),
                    new[]
                    {
                        new RecordFieldInfo(typeof(int), "dungeon_master_id",0,true),
                        new RecordFieldInfo(typeof(AdventureResult[]), "items",1,false),
                    },
                    -124161485,
                    () => new RankingItem(),
                    null));
        }
        #region IRecordAccessor

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return DungeonMasterId;
                case 1: return Items;
            }
            // Falls through to null for any index other than 0 and 1.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // Only the dungeon master id converts to Number; the results array and unknown
                // indexes give a default Number.
                case 0: return DungeonMasterId;
                default: return new Number();
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: DungeonMasterId = (int)value; break;
                // A null array is accepted, but a new array does not receive the stored repository
                // until SetRepository is called again.
                case 1: Items = (AdventureResult[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // The results array has no Number form, so index 1 is ignored here like any
                // unknown index.
                case 0: DungeonMasterId = value; break;
            }
        }
        #endregion

        #region IDependent<MasterRepository>
        private MasterRepository MasterRepository => _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            Items?.SetRepository(repository);
        }

        #endregion
    }
}
