/*
 * Wraps an array of ranking items as a serialisable record with one field, items, at index 0. When
 * a MasterRepository arrives through SetRepository, the ranking keeps it and hands it on through
 * the item array's SetRepository.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class Ranking: IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;
        public RankingItem[] Items { get; set; }

        public Ranking(RankingItem[] items = null)
        {
            Items = items;
        }

        static Ranking()
        {
            TypeRepository.Register(
                typeof(Ranking),
                new ComplexTypeInfo(
                    typeof(Ranking),
                    new[]
                    {
                        new RecordFieldInfo(typeof(RankingItem[]), "items",0,false),
                    },
                    1460862241,
                    () => new Ranking(),
                    null));
        }
        #region IRecordAccessor

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Items;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // The only field is an array, so no index is numeric.
                default: return new Number();
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Replacing the array here does not pass the stored repository to the new items;
                // SetRepository has to run again for that.
                case 0: Items = (RankingItem[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
        #endregion

        #region IDependent<MasterRepository>
        private MasterRepository MasterRepository => _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // Skipped when Items is null, for example on a freshly built instance before Set has
            // filled it.
            Items?.SetRepository(repository);
        }

        #endregion
    }
}
