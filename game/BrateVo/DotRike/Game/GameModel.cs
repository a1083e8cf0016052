/*
 * Root of game state. It owns the two storages, the SyncRepository holding player progress, the
 * MasterRepository of game data, and child models that reach all of these through Parent. The
 * constructor builds an encrypted SyncResultStorage, an empty repository and the children. Masters
 * arrive later from either LoadMastersAsync overload, which replaces Masters and fires
 * LoadMasters. LoadSyncResult needs Masters to be loaded first, because it passes Masters to
 * SetRepository and the character snapshot reads Masters.Characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Api;
using GeneratedCommon.Dependency;
using GeneratedCommon.Repository;
using GeneratedCommon.Serialization;
using GeneratedCommon.Tasks;
using WelneLio.Resource;
using WelneLio.Storage;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Game
{
    public class GameModel
    {
        private IEnumerable<ChildModelBase> _children;

        internal IStorage CachedStorage { get; }
        internal IStorage UncachedStorage { get; }
        /// <summary>
        /// Passed to SyncResultStorage here and to BackupSerializer through BackupModel.
        /// </summary>
        internal string AesKey { get; private set; }

        public MasterRepository Masters { get; private set; }
        public MasterVersion MasterVersion { get; private set; }
        public ISerializerFactory Serializer { get; private set; }

        public GameModel(
            IStorage cachedStorage,
            IStorage uncachedStorage,
            ISerializerFactory serializer,
            string aesKey)
        {
            AesKey = aesKey;
            CachedStorage = cachedStorage;
            UncachedStorage = uncachedStorage;
            Serializer = serializer;
            SyncResultStorage = new SyncResultStorage(CachedStorage, serializer, aesKey);
            Repository = new SyncRepository();
            CreateChildren();
        }

        public SyncRepository Repository { get; private set; }
        private SyncResultStorage SyncResultStorage { get; set; }

        public void LoadSyncResult()
        {
            var result = SyncResultStorage.Load();
            // With no saved result, the repository keeps its current contents and only the
            // character snapshot is refreshed.
            if (result != null)
            {
                // もし見つかったらSyncDifferenceを再構築する
                result.SetRepository(Masters);
                Repository.Reset(result);

                // Unlock state is recomputed only after a loaded save has replaced the repository
                // contents.
                ExpeditionModel.UpdateUnlockState();
            }

            CharacterModel.UpdateUnlockedCharacterIds();
        }

        public void SaveSyncResult()
        {
            SyncResultStorage.Save(Repository.ToSyncResult());
        }

        /// <summary>
        /// Saves first, then rebuilds the repository from the same object; BackupModel uses this to
        /// restore a backup.
        /// </summary>
        internal void ResetSyncResult(SyncResult sync)
        {
            SyncResultStorage.Save(sync);
            sync.SetRepository(Masters);
            Repository.Reset(sync);
        }

        /// <summary>
        /// Produces the bytes of the current state without writing anything to storage.
        /// </summary>
        internal byte[] GetSyncResult()
        {
            return SyncResultStorage.Serialize(Repository.ToSyncResult());
        }

        public void DeleteSyncResult()
        {
            // Only the saved file is removed; the in-memory repository keeps its data until it is
            // reset or reloaded.
            SyncResultStorage.Clear();
        }

        public void DebugDeleteAllStorage()
        {
            // Deletes both storages entirely, including the masters cache in uncached storage and
            // the saved sync result.
            UncachedStorage.Delete();
            CachedStorage.Delete();
        }

        private Subject<Null> _loadMasters = new Subject<Null>();
        public IObservable<Null> LoadMasters => _loadMasters;

        public Task LoadMastersAsync(ApiClientBase apiClient, ISerializerFactory serializer, CancellationToken ct)
        {
            var initApi = new InitApi(apiClient, null, false);

            var mastersStorage = UncachedStorage.OpenFolder("Masters");

            // 全部キャッシュを削除
            string[] names = mastersStorage.GetFiles().ToArray();
            foreach (string name in names)
            {
                mastersStorage.Delete(name);
            }

            return initApi
                .GetMasterVersionAsync(ct)
                .OnSuccessWithTask(res =>
                {
                    // Masters and MasterVersion are assigned before LoadAllAsync finishes, so code
                    // reading them at that point can see a repository that is still loading.
                    // LoadMasters fires in the next step.
                    var masters = new CacheMasterRepository(initApi, mastersStorage, serializer, x => new GetMastersOption(x, null));
                    Masters = masters;
                    MasterVersion = res.MasterVersion;
                    return masters.LoadAllAsync(res.MasterVersion, ct);
                })
                .OnSuccess(() =>
                    {
                        // MasterRepositoryが置き換わるのでUIなどを再構築して欲しい場合はloadに登録しておく
                        _loadMasters.OnNext(null);
                    });
        }

        // ビルド時に使うよう
        public Task LoadMastersAsync(IResourceProvider rp,  ISerializerFactory serializer, CancellationToken ct)
        {
            // Unlike the API overload, this one leaves MasterVersion unchanged.
            return MasterRepository
                .LoadAsync(rp, serializer, ct)
                .OnSuccess(x =>
                {
                    Masters = x;
                    _loadMasters.OnNext(null);
                });
        }

        public ItemGuideModel ItemGuide { get; private set; }
        public DungeonModel DungeonModel { get; private set; }
        public ExpeditionModel ExpeditionModel { get; private set; }
        public ItemModel ItemModel { get; private set; }
        public CharacterModel CharacterModel { get; private set; }
        public OptionModel OptionModel { get; private set; }
        public ProductModel ProductModel { get; private set; }
        public ReadDramaModel ReadDramaModel { get; private set; }
        public ReadTipsModel ReadTipsModel { get; private set; }
        public ShopModel ShopModel { get; private set; }
        public GalleryModel GalleryModel { get; private set; }
        public HomeModel HomeModel { get; private set; }
        public BackupModel BackupModel { get; private set; }

        private void CreateChildren()
        {
            // Each property is assigned inside the argument list, so all children exist before
            // ChildModelBase.Initialize receives them.
            _children = ChildModelBase.Initialize(this,
                ItemGuide = new ItemGuideModel(),
                DungeonModel = new DungeonModel(),
                ExpeditionModel = new ExpeditionModel(),
                ItemModel = new ItemModel(),
                CharacterModel = new CharacterModel(),
                OptionModel = new OptionModel(),
                ProductModel = new ProductModel(),
                ReadDramaModel = new ReadDramaModel(),
                ReadTipsModel = new ReadTipsModel(),
                ShopModel = new ShopModel(),
                GalleryModel = new GalleryModel(),
                HomeModel = new HomeModel(),
                BackupModel = new BackupModel());
        }
    }
}
