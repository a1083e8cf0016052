/*
 * Holds a reward amount and the gift it refers to, and resolves the gift through a
 * MasterRepository handed in by SetRepository. The static constructor registers count and
 * gift_master_id as indices 0 and 1, together with a parameterless factory that builds an empty
 * instance before its fields are set by index. The switches in Get, Set, GetNumber and SetNumber
 * follow that same order and must stay in step with it.
 */
using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon;
using BrateVo.DotRike;


namespace BrateVo.DotRike
{
    public class GalleryReward : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Stays null until SetRepository runs. GiftMaster reads it through the private
        /// MasterRepository property.
        /// </summary>
        protected MasterRepository _masters;

        public Int32 Count { get; set; }
        public Int32 GiftMasterId { get; set; }

        public GalleryReward(
            Int32 count = 0,
            Int32 giftMasterId = 0
        )
        {
            this.Count = count;
            this.GiftMasterId = giftMasterId;
        }

        static GalleryReward()
        {
            TypeRepository.Register(typeof(GalleryReward), new ComplexTypeInfo(typeof(GalleryReward), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(Int32), "count", 0, true),
                new RecordFieldInfo(typeof(Int32), "gift_master_id", 1, true),
            }, -142198659, () => new GalleryReward()));
        }

        object IRecordAccessor.Get(Int32 index)
        {
            switch(index)
            {
                case 0: return Count;
                case 1: return GiftMasterId;
                // An out-of-range index returns null here, while the numeric getter below returns
                // default(Number) for the same case.
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
                case 0: return Count;
                case 1: return GiftMasterId;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Any index other than 0 or 1 is skipped silently. A value whose boxed type is not Int32
        /// throws on the cast.
        /// </summary>
        void IRecordAccessor.Set(Int32 index, object value)
        {
            switch(index)
            {
                case 0: Count = (Int32)value; break;
                case 1: GiftMasterId = (Int32)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
                case 0: Count = (Int32)value; break;
                case 1: GiftMasterId = (Int32)value; break;
            }
        }

        MasterRepository MasterRepository { get => _masters; }

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Resolves GiftMasterId on every read and caches nothing. It reads _masters, so
        /// SetRepository should be called before this property is used.
        /// </summary>
        public GiftMaster GiftMaster { get => MasterRepository.GetGift(GiftMasterId); }
    }
}
