/*
 * Resolves an actor display's asset references against the drama settings: a folder path for the
 * portrait and a two-digit facial code. Both methods find the actor by id first, and the actor
 * must be present in setting.Actors, because its members are read without a null check.
 */
using System.Linq;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public static class DramaActorDisplayExtensions
    {
        static DramaActor GetActor(DramaActorDisplay actorDisplay, GameSettingMasterDrama setting)
            => setting.Actors.FirstOrDefault(x => x.Id == actorDisplay.ActorId);

        public static string GetPortraitPath(this DramaActorDisplay actorDisplay, GameSettingMasterDrama setting)
        {
            var actor = GetActor(actorDisplay, setting);
            var actorFolderName = actor.Id.ToString("00000");
            var portrait = actor.Portraits?.FirstOrDefault(x => x.Id == actorDisplay.PortraitId);
            // An unmatched or absent portrait falls back to folder 1; for example, actor 42 with
            // no matching portrait gives "Actor/00042/001".
            var portraitFolderName = (portrait?.Id ?? 1).ToString("000");
            return $"Actor/{actorFolderName}/{portraitFolderName}";
        }

        public static string GetFacialPath(this DramaActorDisplay actorDisplay, GameSettingMasterDrama setting)
        {
            var actor = GetActor(actorDisplay, setting);
            var portrait = actor.Portraits?.FirstOrDefault(x => x.Id == actorDisplay.PortraitId);
            var facial = portrait?.FacialTypes?.FirstOrDefault(x => x.Id == actorDisplay.FacialId);
            // Returns null when either the portrait or the facial type is not found; facial id 5
            // becomes "05".
            return facial?.Id.ToString("00");
        }
    }
}
