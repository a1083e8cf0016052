using BrateVo.Drama.Generator;
using BrateVo.Drama.PrimitiveTypes;
using System;
using System.Linq;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Turns each action of a section, in order, into calls on the screen layout; a duration,
    /// animation, wait or font size the action leaves out comes from the drama settings.
    /// </summary>
    public class InstructionGeneratorImpl : InstructionGenerator<DramaSection, InstructionBuildingContextImpl>
    {
        readonly GameSettingMasterDrama _setting;

        public InstructionGeneratorImpl(int width, int height, GameSettingMasterDrama setting) : base(width, height)
        {
            _setting = setting;
        }

        protected override InstructionBuildingContextImpl CreateInstructionBuildingContext() => new InstructionBuildingContextImpl(Width, Height);

        protected override void Generate(DramaSection source, InstructionBuildingContextImpl context)
        {
            foreach (var action in source.Actions)
            {
                Generate(action, context);
            }
        }

        void Generate(DramaAction action, InstructionBuildingContextImpl context)
        {
            var duration = action.GetActionDuration(_setting.DefaultActionDuration);
            switch (action)
            {
                case DramaActionShowActor x:
                    context.GetPortrait(x.Alignment).Show(x.Actor.GetPortraitPath(_setting), x.Actor.GetFacialPath(_setting), x.Actor.SpriteEffects, duration, x.Animation ?? _setting.DefaultAnimation);
                    context.Focus(x.Alignment);
                    break;
                case DramaActionHideActor x:
                    context.GetPortrait(x.Alignment).Hide(duration, x.Animation ?? _setting.DefaultAnimation);
                    break;
                case DramaActionEffectActor x:
                    context.GetPortrait(x.Alignment).Display(x.Actor.GetPortraitPath(_setting), x.Actor.GetFacialPath(_setting), x.Actor.SpriteEffects);
                    context.Focus(x.Alignment);
                    break;
                case DramaActionEffectDisplay x:
                    Effect(x.Effect, duration, context.ShakeDisplay, context.FadeDisplay);
                    break;
                case DramaActionEffectMessageWindow x:
                    Effect(x.Effect, duration, context.MessageWindow.Shake, context.MessageWindow.Fade);
                    break;
                case DramaActionMessageWindow x:
                    context.MessageWindow.SetVisibility(x.Visibility ?? true);
                    break;
                case DramaActionBackgroundColor x:
                    context.SetBackgroundColor(ToColor(x.Color), duration);
                    break;
                case DramaActionBackgroundImage x:
                    context.SetBackgroundImage(x.ImageId == null ? null : $"Background/{x.ImageId:00000}", duration);
                    break;
                case DramaActionPlayMusic x:
                    context.PlayMusic(x.Name, x.LoopCount, x.Volume, duration);
                    break;
                case DramaActionStopMusic:
                    context.StopMusic(duration);
                    break;
                case DramaActionPlaySoundEffect x:
                    context.PlaySound(x.Name, x.LoopCount, x.Volume, duration);
                    break;
                case DramaActionStopSoundEffect x:
                    context.StopSound(x.Name, duration);
                    break;
                case DramaActionStopAllSoundEffects:
                    context.StopAllSounds(duration);
                    break;
                case DramaActionExit:
                    context.Exit();
                    break;
                case DramaActionLoadSection x:
                    context.LoadSection(x.SectionIdentifier);
                    break;
                case DramaActionBranchSection x:
                    // Each choice loads its section; the player waits on the choice list.
                    context.Branch.Branch(x.Items.Select(i => new BrateVo.Drama.Generator.BranchItem
                    {
                        Description = i.Description,
                        SectionIdentifier = i.SectionIdentifier,
                        FontSize = _setting.FontSizeSetting.GetFontSize(_setting.DefaultFontSize),
                        TextColor = new Color(255, 255, 255, 255),
                        BackgroundColor = new Color(192, 0, 0, 0),
                        HorizontalTextAlignment = HorizontalAlignment.Center,
                        VerticalTextAlignment = VerticalAlignment.Center,
                    }).ToArray());
                    break;
                case DramaActionShowNarration x:
                    if (x.BackgroundColor is { } color)
                    {
                        context.Narration.SetBackground(null, ToColor(color));
                    }
                    // One narration per message, so each message keeps its own font, anchor and
                    // voice; the voice plays while its message is shown.
                    foreach (var message in x.Messages)
                    {
                        var anchor = message.DramaMessageAnchor ?? DramaMessageAnchor.MiddleCenter;
                        context.Narration.SetFont(_setting.FontSizeSetting.GetFontSize(message.FontSize ?? _setting.DefaultFontSize));
                        context.Narration.SetTextAlignment(anchor.ToHorizontalAlignment(), anchor.ToVerticalAlignment());
                        if (message.VoiceName != null) context.PlaySound(message.VoiceName);
                        context.Narration.Narrate(new[] { message.Message }, message.GetMessageDuration(_setting.DefaultMessageWaitDuration), duration);
                        if (message.VoiceName != null) context.StopSound(message.VoiceName);
                    }
                    break;
            }
        }

        // A shake moves by its distance; a fade in ends opaque, a fade out transparent.
        static void Effect(DramaEffect effect, int duration, Action<double, bool, int> shake, Action<double, bool, int> fade)
        {
            var wait = effect.IsWaitReactionAfterEffect ?? false;
            switch (effect)
            {
                case DramaEffectShake x:
                    shake(x.Distance ?? 0, wait, duration);
                    break;
                case DramaEffectFade x:
                    fade(x.Mode == FadeMode.In ? 1 : 0, wait, duration);
                    break;
            }
        }

        static Color ToColor(GeneratedCommon.CommonTypes.Color color) => new Color(color.A ?? 255, color.R, color.G, color.B);
    }
}
