/*
 * Decides which characters are unlocked and which ones count as new since the last snapshot. A
 * character is unlocked if its master has no UnlockCondition or if its ID is in the repository's
 * UnlockedCharacterIds. UpdateUnlockedCharacterIds takes the snapshot; GameModel.LoadSyncResult
 * calls it after loading a save. GetNewCharacterId then reports characters unlocked after that
 * snapshot. Changes to the selection or to unlocks go through Repository.ChangeImmediate, followed
 * by Parent.SaveSyncResult so they are written to storage right away.
 */
using System;
using System.Linq;
using System.Reactive.Subjects;
using System.Collections.Generic;
using GeneratedCommon.Repository;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
    public class CharacterModel : ChildModelBase
    {
        private MasterRepository Masters => Parent.Masters;
        private SyncRepository Repository => Parent.Repository;

        public INotifyItemChangedInventory<Id> UnlockedCharacterIds => Repository.UnlockedCharacterIds;

        /// <summary>
        /// Fires after each snapshot, through IsNewChanged, so observers can refresh their
        /// new-character markers.
        /// </summary>
        private Subject<Null> _isNewChanged = new Subject<Null>();

        /// <summary>
        /// 新キャラ表示を表示したかどうか（揮発データ）
        /// </summary>
        private List<int> DisplayedNewCharacterIds = new List<int>();
        /// <summary>
        /// Stays empty until the first snapshot; until then every unlocked character counts as new.
        /// </summary>
        private int[] OldUnlockedCharacterIds = new int[0];
        public IObservable<Null> IsNewChanged => _isNewChanged;

        protected override void Initialize()
        {
            OldUnlockedCharacterIds = new int[0];
            DisplayedNewCharacterIds.Clear();
        }

        /// <summary>
        /// ニューキャラ表示を表示したかどうか
        /// </summary>
        public bool IsDisplayedNewCharacter(int characterMasterId)
        {
            return DisplayedNewCharacterIds.Contains(characterMasterId);
        }
        /// <summary>
        /// ニューキャラ表示を表示した状態にする
        /// </summary>
        public void SetDisplayedNewCharacter(int characterMasterId)
        {
            // Duplicates are not checked, but Contains gives the same answer either way.
            DisplayedNewCharacterIds.Add(characterMasterId);
        }

        public void UpdateUnlockedCharacterIds()
        {
            OldUnlockedCharacterIds = Masters.Characters
                .Select(x => x.Id)
                .Where(x => IsUnlocked(x))
                .ToArray();

            // After a snapshot, every character unlocked at that moment also counts as displayed,
            // so only later unlocks are treated as new.
            DisplayedNewCharacterIds = OldUnlockedCharacterIds.ToList();

            _isNewChanged.OnNext(null);
        }

        private bool IsNewCharacter(int characterMasterId)
        {
            return IsUnlocked(characterMasterId)
                && !OldUnlockedCharacterIds.Contains(characterMasterId);
        }

        /// <summary>
        /// Returns the first new character in Masters.Characters order, or null when none is new.
        /// </summary>
        public int? GetNewCharacterId()
        {
            foreach (var master in Masters.Characters)
            {
                if (IsNewCharacter(master.Id))
                {
                    return master.Id;
                }
            }

            return null;
        }

        public int LatestSelectedCharacterId
        {
            get
            {
                // A null or zero stored ID both mean no selection; in that case the first unlocked
                // master character is used, and First throws if no character is unlocked.
                if (Repository.LatestSelectedCharacterId.Item.HasValue)
                {
                    if (Repository.LatestSelectedCharacterId.Item.Value != 0)
                        return Repository.LatestSelectedCharacterId.Item.Value;
                }

                return Masters.Characters.First(x => IsUnlocked(x.Id)).Id;
            }
        }

        public void SetLatestSelectedCharacterId(int characterId)
        {
            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.LatestSelectedCharacterId), InventoryItemChangedArg.Update<int?>(characterId)));
            Parent.SaveSyncResult();
        }

        public bool IsUnlocked(int characterId)
        {
            var master = Masters.GetCharacter(characterId);
            // An unknown ID, where master is null, is still checked against the repository list.
            if (master != null && master.UnlockCondition == null)
            {
                return true;
            }
            if (Repository.UnlockedCharacterIds.Items.Any(x => x.Value == characterId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 開放
        /// </summary>
        public void UnlockCharacter(int characterId)
        {
            // Only the repository list is checked, so a character that is free by having no
            // UnlockCondition is still added here. A repeated call for the same ID neither changes
            // nor saves anything.
            if (Repository.UnlockedCharacterIds.Items.Any(x => x.Value == characterId))
            {
                return;
            }

            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.UnlockedCharacterIds), InventoryItemChangedArg.Add(new Id(characterId))));
            Parent.SaveSyncResult();
        }

        public int GetBaggageCapacity(int characterMasterId)
        {
            return Masters.GetCharacter(characterMasterId).ItemMaxCount;
        }
    }
}
