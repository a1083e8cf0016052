/*
 * Holds the gallery setting values (two reward arrays and a favorite cap) as one GameSettingMaster
 * subtype, and exposes them to a generic record layer by field index. The static constructor
 * registers the four fields with TypeRepository, so the indices 0 to 3 used by Get, Set, GetNumber
 * and SetNumber must match the registered positions. Only the two int fields go through the Number
 * accessors; the arrays use the object accessors alone. SetRepository stores the repository and
 * then passes it on to each reward array that is not null.
 */
using GeneratedCommon;
using GeneratedCommon.Collections;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;
using System.Collections.Immutable;

namespace BrateVo.DotRike
{
    public partial class GameSettingMasterGallerySetting : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Each GameSettingMaster subtype shown returns its own fixed enum value here, and this one
        /// returns GallerySetting.
        /// </summary>
        public override GameSettingMasterType Discriminator
        {
            get { return GameSettingMasterType.GallerySetting; }
        }

        public GalleryReward[] GalleryRewards { get; set; }
        public GalleryReward[] RanchRewards { get; set; }
        public int FavoriteMaxCount { get; set; }

        /// <summary>
        /// The base constructor receives 0 and Id is overwritten with the argument right after, so
        /// a default-built instance has Id 0, null arrays and a FavoriteMaxCount of 0.
        /// </summary>
        public GameSettingMasterGallerySetting(int id = 0, GalleryReward[] galleryRewards = null, GalleryReward[] ranchRewards = null, int favoriteMaxCount = 0)
            :base(0)
        {
            Id = id;
            GalleryRewards = galleryRewards;
            RanchRewards = ranchRewards;
            FavoriteMaxCount = favoriteMaxCount;
        }

        static GameSettingMasterGallerySetting()
        {
            // Runs once, before the type is first used, and registers each field's type, name and
            // index, and whether it is required. It also registers a factory that calls the
            // constructor with all defaults.
            TypeRepository.Register(typeof(GameSettingMasterGallerySetting),
                new MergedChildTypeInfo(
                    typeof(GameSettingMasterGallerySetting),
                    new[] {
                        new RecordFieldInfo(typeof(System.Int32), "id", 0, true),
                        new RecordFieldInfo(typeof(BrateVo.DotRike.GalleryReward[]), "gallery_rewards", 1, false),
                        new RecordFieldInfo(typeof(BrateVo.DotRike.GalleryReward[]), "ranch_rewards", 2, false),
                        new RecordFieldInfo(typeof(System.Int32), "favorite_max_count", 3, true),
                    },
                    1855931120,
                    new Func<object>(() => new GameSettingMasterGallerySetting()),
                    8,
                    null
                )
            ); 
        }

        /// <summary>
        /// Any unknown index returns null rather than throwing, so a caller cannot tell an
        /// out-of-range index from an unset array.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
                case 0: return Id;
                case 1: return GalleryRewards;
                case 2: return RanchRewards;
                case 3: return FavoriteMaxCount;
                default: return null;
            }
        }

        /// <summary>
        /// Indices 1 and 2 hold arrays, so they fall through to default(Number) just like an index
        /// that does not exist.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
                case 0: return Id;
                case 3: return FavoriteMaxCount;
                default: return default(Number);
            }
        }

        /// <summary>
        /// The (int) unboxing throws InvalidCastException when value is not a boxed int, and
        /// NullReferenceException when it is null. The array casts accept null. Unknown indices are
        /// ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch(index)
            {
                case 0: Id = (int)value; break;
                case 1: GalleryRewards = (BrateVo.DotRike.GalleryReward[])value; break;
                case 2: RanchRewards = (BrateVo.DotRike.GalleryReward[])value; break;
                case 3: FavoriteMaxCount = (int)value; break;
            }
        }

        /// <summary>
        /// Relies on an explicit conversion from Number to int; the array indices 1 and 2 have no
        /// numeric form and are ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch(index)
            {
                case 0: Id = (int)value; break;
                case 3: FavoriteMaxCount = (int)value; break;
            }
        }



        /// <summary>
        /// The repository is stored before it is passed down. Null arrays are skipped, so a record
        /// built with the default constructor still accepts a repository.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if(GalleryRewards != null) GalleryRewards.SetRepository(repository);
            if(RanchRewards != null) RanchRewards.SetRepository(repository);
        }
    } // end of class GameSettingMasterGallerySetting
} // end of namespace BrateVo.DotRike
