/*
 * Plays a drama by walking its procedures and instructions one at a time. PlayAsync(Drama) builds
 * a DramaContext and pulls procedures from it, and each procedure's root instruction goes through
 * one type switch to an overload for that instruction type. Those overloads change scene elements,
 * run animations through IAnimationProvider, play audio through AudioPlayer, or move elements
 * between named states through IElementStateManager. Sequential, parallel, async and
 * load-procedure instructions call back into the same switch. The context carries an exit flag and
 * the selected procedure name between instructions, and the single _waiting channel feeds every
 * user reaction either to a skippable step or to a pending choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WelneLio.Audio;
using WelneLio.Timeline;
using BrateVo.Drama.ViewModels;
using Element = BrateVo.Drama.ViewModels.Element;
using Image = BrateVo.Drama.ViewModels.Image;
using Point = BrateVo.Drama.ViewModels.Point;
using Message = BrateVo.Drama.ViewModels.Message;
using Size = BrateVo.Drama.ViewModels.Size;
using TaskLibrary.Channels;

namespace BrateVo.Drama.Player
{
    /// <summary>
    /// DramaPlayer is an object which plays a drama in a Scene.
    /// </summary>
    public class DramaPlayer
    {
        #region Internal Fields
        /// <summary>
        /// Frame interval handed to the shake animation; 16 ms gives roughly 60 updates per second.
        /// </summary>
        private const int FrameMilliseconds = 16;

        /// <summary>
        /// Shared by RunSkippableAsync and the WaitReaction handler. Each Receive passes the
        /// elements currently offered (empty when any reaction only skips or continues) and
        /// completes with the Element delivered through Waiting.
        /// </summary>
        private Channel<IEnumerable<Element>, Element> _waiting = new Channel<IEnumerable<Element>, Element>();
        #endregion

        #region Public Properties
        /// <summary>
        /// Get the scene in which it will play a drama.
        /// </summary>
        public Scene Scene { get; }

        /// <summary>
        /// Get the audio player which plays BGM or sounds.
        /// </summary>
        public AudioPlayer AudioPlayer { get; }

        /// <summary>
        /// Get the animation provider.
        /// </summary>
        public IAnimationProvider AnimationProvider { get; }

        /// <summary>
        /// Get the element state manager.
        /// </summary>
        public IElementStateManager? ElementStateManager { get; }

        /// <summary>
        /// Get the selection state.
        /// It will be used to restore the state of the selection in a TextAdventure when it is read
        /// </summary>
        public IDramaSelectionStateHolder? DramaSelectionStateHolder { get; }

        /// <summary>
        /// Whether it is playing a drama or not?
        /// </summary>
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Get the sender which delivers the user's reaction to the waiting drama.
        /// </summary>
        public IMessageSender<IEnumerable<Element>, Element> Waiting => _waiting;
        #endregion

        #region Constructors
        /// <summary>
        /// Create a DramaPlayer object.
        /// </summary>
        /// <param name="scene">The scene in which it will play a drama</param>
        /// <param name="audioPlayer">The audio player</param>
        public DramaPlayer(Scene scene, AudioPlayer audioPlayer)
            : this(scene, audioPlayer, null)
        {
        }

        /// <summary>
        /// Create a DramaPlayer object.
        /// </summary>
        /// <param name="scene">The scene in which it will play a drama</param>
        /// <param name="audioPlayer">The audio player</param>
        /// <param name="elementStateManager">The element state manager</param>
        public DramaPlayer(Scene scene, AudioPlayer audioPlayer, IElementStateManager? elementStateManager)
            : this(scene, audioPlayer, elementStateManager, new DefaultAnimationProvider(), null)
        {
        }

        /// <summary>
        /// Create a DramaPlayer object.
        /// </summary>
        /// <param name="scene">The scene in which it will play a drama</param>
        /// <param name="audioPlayer">The audio player</param>
        /// <param name="elementStateManager">The element state manager</param>
        /// <param name="dramaSelectionStateHolder">The selection state holder</param>
        public DramaPlayer(Scene scene, AudioPlayer audioPlayer, IElementStateManager? elementStateManager, IDramaSelectionStateHolder? dramaSelectionStateHolder)
            : this(scene, audioPlayer, elementStateManager, new DefaultAnimationProvider(), dramaSelectionStateHolder)
        {
        }

        /// <summary>
        /// Create a DramaPlayer object.
        /// </summary>
        /// <param name="scene">The scene in which it will play a drama</param>
        /// <param name="audioPlayer">The audio player</param>
        /// <param name="elementStateManager">The element state manager</param>
        /// <param name="animationProvider">The animation provider</param>
        /// <param name="dramaSelectionStateHolder">The selection state holder</param>
        public DramaPlayer(Scene scene, AudioPlayer audioPlayer, IElementStateManager? elementStateManager, IAnimationProvider animationProvider, IDramaSelectionStateHolder? dramaSelectionStateHolder = null)
        {
            // ElementStateManager and DramaSelectionStateHolder may be null. InstructionState and
            // InstructionWaitReaction with items dereference ElementStateManager with the
            // null-forgiving operator, so dramas that use them need a manager here.
            Scene = scene;
            AudioPlayer = audioPlayer;
            AnimationProvider = animationProvider;
            ElementStateManager = elementStateManager;
            DramaSelectionStateHolder = dramaSelectionStateHolder;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Play a drama asynchronously.
        /// </summary>
        /// <param name="drama">The drama</param>
        public async Task PlayAsync(Drama drama, CancellationToken ct)
        {
            // Only one drama may play at a time; a second call while IsPlaying is set throws
            // before any state is touched.
            if (IsPlaying)
            {
                throw new InvalidOperationException("DramaPlayer is playing other drama already.");
            }

            try
            {
                // The flag is set inside the try so the finally always clears it, including when
                // the drama is cancelled or throws.
                IsPlaying = true;

                // A new context for each play, so exit requests and the selected procedure name
                // from an earlier drama do not carry over.
                var context = new DramaContext(drama, Scene);
                await PlayAsync(context, ct);
            }
            finally
            {
                IsPlaying = false;
            }
        }
        #endregion

        #region Internal Method

        /// <summary>
        /// Play actions based on the context.
        /// </summary>
        /// <param name="context">The context</param>
        private async Task PlayAsync(DramaContext context, CancellationToken ct)
        {
            // The empty property pattern matches any non-null procedure, so the loop ends when
            // NextProcedure returns null.
            while (context.NextProcedure() is {} procedure)
            {
                await PlayAsync(procedure, context, ct);
            }
        }

        /// <summary>
        /// Play actions in a procedure.
        /// </summary>
        /// <param name="libetto">The procedure containing actions</param>
        /// <param name="context">The context</param>
        private async Task PlayAsync(Procedure libetto, DramaContext context, CancellationToken ct)
        {
            // Each procedure renames the scene before its size is applied and its instruction tree
            // is played.
            Scene.Name = libetto.Name;
            // Only the given dimensions change. Example: Width 800 with no Height keeps the
            // current height. The root panel is sized with the scene.
            if (libetto.Width != null || libetto.Height != null)
            {
                Scene.Size = context.Root.Size = new Size(libetto.Width ?? Scene.Size.Width, libetto.Height ?? Scene.Size.Height);
            }

            // A procedure has a single root instruction; composite instructions inside it carry
            // the rest of the script.
            await PlayAsync(libetto.Instruction, context, ct);
        }

        /// <summary>
        /// Play an action.
        /// </summary>
        /// <param name="instruction">The action to play</param>
        /// <param name="context">The context</param>
        private Task PlayAsync(Instruction instruction, DramaContext context, CancellationToken ct)
        {
            // Checked before every dispatched instruction, so cancellation stops a nested sequence
            // at the next instruction boundary. This method is not async, so the
            // OperationCanceledException reaches the caller directly instead of through a returned
            // task.
            if (ct.IsCancellationRequested)
            {
                ct.ThrowIfCancellationRequested();
            }

            // After InstructionExit sets the flag, every instruction still reached becomes a
            // completed no-op, which unwinds sequences and loaded procedures without running more
            // script.
            if (context.IsExitRequested)
            {
                return Task.CompletedTask;
            }

            // Each case forwards to the overload for that exact instruction type. An instruction
            // type not listed throws ArgumentException.
            return instruction switch
            {
                InstructionNone x =>
                    PlayAsync(x, context, ct),

                InstructionElementAddition x =>
                    PlayAsync(x, context, ct),

                InstructionElementRemoves x =>
                    PlayAsync(x, context, ct),

                InstructionPosition x =>
                    PlayAsync(x, context, ct),

                InstructionSize x =>
                    PlayAsync(x, context, ct),

                InstructionRotation x =>
                    PlayAsync(x, context, ct),

                InstructionScale x =>
                    PlayAsync(x, context, ct),

                InstructionOrder x =>
                    PlayAsync(x, context, ct),

                InstructionVisibility x =>
                    PlayAsync(x, context, ct),

                InstructionOpacity x =>
                    PlayAsync(x, context, ct),

                InstructionEffect x =>
                    PlayAsync(x, context, ct),

                InstructionState x =>
                    PlayAsync(x, context, ct),

                InstructionActorImage x =>
                    PlayAsync(x, context, ct),

                InstructionDialogTextColor x =>
                    PlayAsync(x, context, ct),

                InstructionDialogBackgroundImage x =>
                    PlayAsync(x, context, ct),

                InstructionDialogBackgroundColor x =>
                    PlayAsync(x, context, ct),

                InstructionDialogFont x =>
                    PlayAsync(x, context, ct),

                InstructionDialogMargin x =>
                    PlayAsync(x, context, ct),

                InstructionDialogAlignment x =>
                    PlayAsync(x, context, ct),

                InstructionDialogMessage x =>
                    PlayAsync(x, context, ct),

                InstructionPlayBgm x =>
                    PlayAsync(x, context, ct),

                InstructionStopBgm x =>
                    PlayAsync(x, context, ct),

                InstructionPlaySound x =>
                    PlayAsync(x, context, ct),

                InstructionStopSound x =>
                    PlayAsync(x, context, ct),

                InstructionStopAllSounds x =>
                    PlayAsync(x, context, ct),

                InstructionBackgroundColor x =>
                    PlayAsync(x, context, ct),

                InstructionBackgroundImage x =>
                    PlayAsync(x, context, ct),

                InstructionBackgroundImageOpacity x =>
                    PlayAsync(x, context, ct),

                InstructionDisplayEffect x =>
                    PlayAsync(x, context, ct),

                InstructionExit x =>
                    PlayAsync(x, context, ct),

                InstructionLoadProcedure x =>
                    PlayAsync(x, context, ct),

                InstructionSequential x =>
                    PlayAsync(x, context, ct),

                InstructionParallel x =>
                    PlayAsync(x, context, ct),

                InstructionAsync x =>
                    PlayAsync(x, context, ct),

                InstructionWait x =>
                    PlayAsync(x, context, ct),

                InstructionWaitReaction x =>
                    PlayAsync(x, context, ct),

                _ => throw new ArgumentException(),
            };
        }

        /// <summary>
        /// Does nothing and completes at once.
        /// </summary>
        private Task PlayAsync(InstructionNone action, DramaContext context, CancellationToken ct)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shakes the given Point object by the effect's distance over its duration, stepping every
        /// FrameMilliseconds.
        /// </summary>
        private Task ShakeAsync(Shake shake, Point point, CancellationToken ct)
        {
            return PointExtensions.ShakeAsync(point, shake.Distance, shake.Duration, FrameMilliseconds, ct);
        }

        private async Task FadeAsync(Fade fade, Element element, CancellationToken ct)
        {
            // A zero duration skips the animation. The target opacity is assigned afterwards in
            // both cases, so the element ends at the exact value whether or not it was animated.
            if (fade.Duration != 0)
            {
                await AnimationProvider.Fade(element, fade.Opacity, fade.Duration, ct);
            }
            element.Opacity = fade.Opacity;
        }

        private Task PlayAsync(InstructionElementAddition action, DramaContext context, CancellationToken ct)
        {
            // A named parent is looked up as a Panel; with no ParentName the element goes under
            // the context's root panel.
            var parent = action.ParentName != null
                ? context.GetElement<Panel>(action.ParentName) : context.Root;

            // Only Panel, Image and Message are created; any other ElementType adds nothing and
            // still completes.
            if (action.ElementType == ElementType.Panel)
            {
                context.AddElement<Panel>(parent, action.Name);
            }
            else if (action.ElementType == ElementType.Image)
            {
                context.AddElement<Image>(parent, action.Name);
            }
            else if (action.ElementType == ElementType.Message)
            {
                context.AddElement<Message>(parent, action.Name);
            }

            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionElementRemoves action, DramaContext context, CancellationToken ct)
        {
            // Removes the element registered under this name from the context.
            context.RemoveElement(action.Name);
            return Task.CompletedTask;
        }

        private async Task PlayAsync(InstructionPosition action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name);
            // Same pattern as the other transforms: animate only for a non-zero duration, then set
            // the final value directly so the element lands exactly on the target.
            if (action.Duration != 0)
            {
                await AnimationProvider.MoveTo(element, action.X, action.Y, action.Duration, ct);
            }
            element.Position = new Point(action.X, action.Y);
        }

        private async Task PlayAsync(InstructionSize action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name);
            if (action.Duration != 0)
            {
                await AnimationProvider.Resize(element, action.Width, action.Height, action.Duration, ct);
            }
            element.Size = new Size(action.Width, action.Height);
        }

        private async Task PlayAsync(InstructionRotation action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name);
            // Built once so the animation target and the final assignment are the same angle and
            // axis.
            var rot = new RotationAngleAxis(action.Angle, action.AxisX, action.AxisY, action.AxisZ);
            if (action.Duration != 0)
            {
                await AnimationProvider.Rotate(element, rot, action.Duration, ct);
            }
            element.Rotation = rot;
        }

        private async Task PlayAsync(InstructionScale action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name);
            if (action.Duration != 0)
            {
                await AnimationProvider.Scale(element, action.ScaleX, action.ScaleY, action.Duration, ct);
            }
            element.Scale = new Scale(action.ScaleX, action.ScaleY);
        }

        private Task PlayAsync(InstructionOrder action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name);
            // Draw order changes at once, with no animation.
            element.ZIndex = action.Order;
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionVisibility action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name);
            // Visibility changes at once, with no animation.
            element.IsVisible = action.IsVisible;
            return Task.CompletedTask;
        }

        private async Task PlayAsync(InstructionOpacity action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name);
            // Animates for a non-zero duration, then sets the exact target opacity.
            if (action.Duration != 0)
            {
                await AnimationProvider.Fade(element, action.Opacity, action.Duration, ct);
            }
            element.Opacity = action.Opacity;
        }

        private Task PlayAsync(InstructionEffect action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name);

            // Shake is given the element's own Position object, and Fade works on the element
            // itself. Any other effect type throws ArgumentException.
            return action.Effect switch
            {
                Shake x =>
                    ShakeAsync(x, element.Position, ct),

                Fade x =>
                    FadeAsync(x, element, ct),

                _ => throw new ArgumentException(),
            };
        }

        private async Task PlayAsync(InstructionState action, DramaContext context, CancellationToken ct)
        {
            var element = context.GetElement<Element>(action.Name);
            // Completes only when the state manager finishes the transition to the named state.
            await ElementStateManager!.GoToStateAsync(element, action.StateName, ct);
        }

        private Task PlayAsync(InstructionActorImage action, DramaContext context, CancellationToken ct)
        {
            // The inner block scopes the first uri so the mask branch can declare its own. Source
            // is always replaced.
            var image = context.GetElement<Image>(action.Name);
            {
                var uri = PathToUri(action.Image);
                image.Source = uri;
            }
            // With no mask in the instruction the image's mask is cleared, so a mask set by an
            // earlier instruction does not stay on the new picture.
            if (action.Mask != null)
            {
                var uri = PathToUri(action.Mask);
                image.Mask = uri;
            }
            else
            {
                image.Mask = null;
            }
            return Task.CompletedTask;
        }

        private static Uri? PathToUri(String path)
        {
            // On a path Uri.TryCreate cannot parse, the out value is null, so the caller assigns
            // null rather than failing.
            Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out Uri uri);
            return uri;
        }

        private Task PlayAsync(InstructionDialogTextColor action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name);
            // The drama colour is copied channel by channel in A, R, G, B order into a new
            // view-model Color.
            message.TextColor = new Color(
                action.Color.A, action.Color.R, action.Color.G, action.Color.B);
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionDialogBackgroundImage action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name);
            // A null image leaves the dialog's current background image in place, unlike the scene
            // background instruction, which clears it.
            if (action.Image != null)
            {
                var uri = PathToUri(action.Image);
                message.Background.Image = uri;
            }
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionDialogBackgroundColor action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name);
            // A null colour leaves the dialog's current background colour unchanged.
            if (action.Color != null)
            {
                message.Background.Color = new Color(
                    action.Color.A, action.Color.R, action.Color.G, action.Color.B);
            }
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionDialogFont action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name);
            // Font size changes at once.
            message.FontSize = action.FontSize;
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionDialogMargin action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name);
            // Thickness takes left, top, right, bottom in that order.
            message.Margin = new Thickness(action.Left, action.Top, action.Right, action.Bottom);
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionDialogAlignment action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name);
            // Both alignments are set together from the one instruction.
            message.HorizontalTextAlignment = action.HorizontalTextAlignment;
            message.VerticalTextAlignment = action.VerticalTextAlignment;
            return Task.CompletedTask;
        }

        private async Task PlayAsync(InstructionDialogMessage action, DramaContext context, CancellationToken ct)
        {
            var message = context.GetElement<Message>(action.Name);
            // IsTyping stays true for the whole effect. Text is then set to the full message, so
            // even a skipped effect ends with the complete text shown.
            message.IsTyping = true;
            await PlayMessageEffectAsync(message, action.Message, action.EffectDuration, action.TextDuration, ct);
            message.Text = action.Message;
            message.IsTyping = false;
        }

        private async Task PlayMessageEffectAsync(
            Message message, string text, int effectDuration, int textDuration, CancellationToken ct)
        {
            // With an effect, the current text fades out, the text is cleared, and the new text
            // fades in while it is typed. Each phase can be skipped by a reaction. Example: alpha
            // 255 and effectDuration 300 fade to 0 over 300 ms, then back to 255 over 300 ms while
            // typing runs.
            if (effectDuration != 0)
            {
                // The starting alpha is saved before fading out so the fade-in and the final
                // assignment can return to it.
                var alpha = message.TextColor.A;
                var duration = new Duration(effectDuration);

                await RunSkippableAsync(skipCt => message.TextColor.Fade(0, duration, skipCt), ct);

                // Forced after the skippable fade, because a skip can cancel the fade part way,
                // leaving alpha between the start and 0.
                message.TextColor.A = 0;
                message.Text = "";

                // Fade-in and typing share one skip token, so a single reaction ends both.
                await RunSkippableAsync(skipCt =>
                {
                    var task1 = message.TextColor.Fade(alpha, duration, skipCt);
                    var task2 = ShowMessageAsync(message, text, textDuration, skipCt);
                    return Task.WhenAll(task1, task2);
                }, ct);
                // Restores full alpha and the whole text in case the skip cut the fade-in or
                // typing short.
                message.TextColor.A = alpha;
                message.Text = text;
            }
            else
            {
                // With no effect, the text is only typed out, still skippable inside
                // ShowMessageAsync.
                await ShowMessageAsync(message, text, textDuration, ct);
            }
        }

        private async Task ShowMessageAsync(Message message, string newMessage, int duration, CancellationToken ct)
        {
            // A zero delay shows the whole message at once, with no typing and no skip wait.
            if (duration == 0)
            {
                message.Text = newMessage;
                return;
            }

            // Typing appends one character per delay. Example: "Hi" with duration 50 shows "H",
            // waits 50 ms, shows "Hi", waits 50 ms, about 100 ms in all.
            message.Text = "";
            await RunSkippableAsync(async skipCt =>
            {
                foreach (var c in newMessage)
                {
                    // Checked before each character. A skip during Task.Delay ends the task as
                    // cancelled, and Task.WhenAny in RunSkippableAsync does not rethrow that.
                    if (skipCt.IsCancellationRequested)
                    {
                        break;
                    }
                    message.Text += c;
                    await Task.Delay(duration, skipCt);
                }
            }, ct);
        }

        private Task PlayAsync(InstructionPlayBgm action, DramaContext context, CancellationToken ct)
        {
            // BGM uses ExclusiveByCategory, and FadeDuration is read as milliseconds.
            var playList = ToPlayList(action.Audio, AudioCategories.Bgm, action.LoopCount, action.Volume);
            var sequencer = AudioPlayer.Play(playList, EnsembleMode.ExclusiveByCategory, TimeSpan.FromMilliseconds(action.FadeDuration));

            // Cancelling the drama stops this sequencer. The instruction completes with the
            // sequencer's own task.
            ct.Register(sequencer.Stop);
            return sequencer.Task;
        }

        private Task PlayAsync(InstructionStopBgm action, DramaContext context, CancellationToken ct)
        {
            // A zero fade stops all BGM at once. Otherwise the instruction completes when the
            // category fade-out completes.
            if (action.FadeDuration == 0)
            {
                AudioPlayer.Stop(AudioCategories.Bgm);
                return Task.CompletedTask;
            }
            else
            {
                var task = AudioPlayer.FadeOut(AudioCategories.Bgm, TimeSpan.FromMilliseconds(action.FadeDuration));
                return task;
            }
        }

        private Task PlayAsync(InstructionPlaySound action, DramaContext context, CancellationToken ct)
        {
            var playList = ToPlayList(action.Audio, AudioCategories.SoundEffect, action.LoopCount, action.Volume);
            // Sound effects use Overlap mode, so a new sound plays alongside the ones already
            // running.
            var sequencer = AudioPlayer.Play(playList, EnsembleMode.Overlap, TimeSpan.FromMilliseconds(action.FadeDuration));

            ct.Register(sequencer.Stop);
            return sequencer.Task;
        }

        private Task PlayAsync(InstructionStopSound action, DramaContext context, CancellationToken ct)
        {
            // Selects sound-effect sequencers with any track whose name equals the instruction's
            // audio. The query is lazy and is evaluated in whichever branch runs.
            var targetList = AudioPlayer.AudioSequencers
                .Where(x => x.PlayList.Category == AudioCategories.SoundEffect)
                .Where(x => x.PlayList.Tracks.Any(y => y.Name == action.Audio));

            if (action.FadeDuration == 0)
            {
                foreach (var seq in targetList)
                {
                    seq.Stop();
                }

                return Task.CompletedTask;
            }
            else
            {
                // Fades all matches together. With no match the empty WhenAll completes at once.
                return Task.WhenAll(
                    targetList.Select(x => x.FadeOut(TimeSpan.FromMilliseconds(action.FadeDuration))));
            }
        }

        private Task PlayAsync(InstructionStopAllSounds action, DramaContext context, CancellationToken ct)
        {
            if (action.FadeDuration == 0)
            {
                AudioPlayer.Stop(AudioCategories.SoundEffect);
                return Task.CompletedTask;
            }
            else
            {
                return AudioPlayer.FadeOut(AudioCategories.SoundEffect, TimeSpan.FromMilliseconds(action.FadeDuration));
            }
        }

        /// <summary>
        /// Builds a playlist with one track. A missing volume means 1, and the loop count is chosen
        /// by category.
        /// </summary>
        private static PlayList ToPlayList(string audio, AudioCategory category, int? loopCount = null, double? volume = null)
        {
            var list = new PlayList(category);
            var loop = GetLoopCount(category, loopCount);
            // The double volume is narrowed to float for the Track.
            var vol = (float)(volume ?? 1);

            list.Tracks.Add(new Track(audio, vol, TimeSpan.Zero, loop));
            return list;
        }

        private static LoopCount GetLoopCount(AudioCategory category, int? loopCount)
        {
            // Categories are compared with ==, so the switch uses when guards instead of constant
            // patterns. Other categories take the given count, or 0 when none is given.
            return category switch
            {
                _ when category == AudioCategories.Bgm =>
                    GetBgmLoopCount(loopCount),

                _ when category == AudioCategories.SoundEffect =>
                    GetSoundEffectLoopCount(loopCount),

                _ =>
                    new LoopCount(loopCount ?? 0),
            };
        }

        /// <summary>
        /// Sound effects: no count gives Once, 0 gives Infinity, and any other value is used as is.
        /// Example: 3 gives new LoopCount(3).
        /// </summary>
        private static LoopCount GetSoundEffectLoopCount(int? loopCount)
        {
            if (loopCount == null)
            {
                return LoopCount.Once;
            }
            else if (loopCount.Value == 0)
            {
                return LoopCount.Infinity;
            }
            else
            {
                return new LoopCount(loopCount.Value);
            }
        }

        private static LoopCount GetBgmLoopCount(int? loopCount)
        {
            // BGM treats a missing count the same as 0, as Infinity. So BGM with no count loops,
            // while a sound effect with no count plays once.
            if (loopCount == null || loopCount.Value == 0)
            {
                return LoopCount.Infinity;
            }
            else
            {
                return new LoopCount(loopCount.Value);
            }
        }

        private async Task PlayAsync(InstructionBackgroundColor action, DramaContext context, CancellationToken ct)
        {
            // A null colour clears the background colour. It is animated only when a colour is set
            // and the duration is non-zero.
            var color = action.Color != null
                ? new Color(action.Color.A, action.Color.R, action.Color.G, action.Color.B)
                : null;
            if (action.Duration != 0 && color != null)
            {
                await AnimationProvider.Fade(Scene.Background, color, action.Duration, ct);
            }
            Scene.Background.Color = color;
        }

        private Task PlayAsync(InstructionBackgroundImage action, DramaContext context, CancellationToken ct)
        {
            // A null image or a path TryCreate rejects both leave uri null, which clears the
            // background image.
            Uri? uri = null;
            if (action.Image != null)
            {
                Uri.TryCreate(action.Image, UriKind.RelativeOrAbsolute, out uri);
            }
            Scene.Background.Image = uri;
            return Task.CompletedTask;
        }

        private async Task PlayAsync(InstructionBackgroundImageOpacity action, DramaContext context, CancellationToken ct)
        {
            // Animates for a non-zero duration, then sets the exact background opacity.
            if (action.Duration != 0)
            {
                await AnimationProvider.Fade(Scene.Background, action.Opacity, action.Duration, ct);
            }
            Scene.Background.Opacity = action.Opacity;
        }

        private Task PlayAsync(InstructionDisplayEffect action, DramaContext context, CancellationToken ct)
        {
            // Same effects as InstructionEffect, but aimed at the scene's own Position and
            // Element. Other effect types throw ArgumentException.
            return action.Effect switch
            {
                Shake x => ShakeAsync(x, context.Scene.Position, ct),
                Fade x => FadeAsync(x, context.Scene.Element, ct),
                _ => throw new ArgumentException()
            };
        }

        private Task PlayAsync(InstructionExit action, DramaContext context, CancellationToken ct)
        {
            // The flag is read both by the dispatcher and by the sequential loop, so playback
            // winds down at the next check.
            context.IsExitRequested = true;
            return Task.CompletedTask;
        }

        private async Task PlayAsync(InstructionLoadProcedure action, DramaContext context, CancellationToken ct)
        {
            // With no name in the instruction, the name stored by the last choice is used.
            // PopProcedure runs only when the inner loop completes normally; an exception skips
            // it.
            var name = action.ProcedureName ?? context.SelectedProcedureName;
            context.PushProcedure(name);
            // Runs the context's procedure loop again, so whatever the context yields after the
            // push plays before the pop.
            await PlayAsync(context, ct);
            context.PopProcedure();
        }

        private async Task PlayAsync(InstructionSequential action, DramaContext context, CancellationToken ct)
        {
            // The exit flag is checked before each child so the loop stops instead of passing
            // through every remaining child.
            foreach (var x in action.Instructions)
            {
                if (context.IsExitRequested)
                {
                    break;
                }
                await PlayAsync(x, context, ct);
            }
        }

        private async Task PlayAsync(InstructionParallel action, DramaContext context, CancellationToken ct)
        {
            // CompleteAll waits for every child to finish. The other mode ends when the first
            // child finishes and cancels the rest.
            if (action.Mode == ParallelMode.CompleteAll)
            {
                await Task.WhenAll(action.Instructions.Select(x => PlayAsync(x, context, ct)));
            }
            else
            {
                // A private source lets the first finished child cancel its siblings without
                // cancelling the outer token. The registration forwards an outer cancellation to
                // it.
                var cts = new CancellationTokenSource();
                ct.Register(() => cts.Cancel());
                // ToArray starts every child before WhenAny waits on them.
                await Task.WhenAny(action.Instructions.Select(x => PlayAsync(x, context, cts.Token)).ToArray());

                // Cancels the children still running once the first has finished.
                if (!cts.IsCancellationRequested)
                {
                    cts.Cancel();
                }
            }
        }

        private Task PlayAsync(InstructionAsync action, DramaContext context, CancellationToken ct)
        {
#pragma warning disable 4014
            // The task is not awaited, so the enclosing instruction carries on at once while this
            // one runs with the same context and token. Warning 4014 about the unawaited call is
            // suppressed around it.
            PlayAsync(action.Instruction, context, ct);
#pragma warning restore 4014
            return Task.CompletedTask;
        }

        private Task PlayAsync(InstructionWait action, DramaContext context, CancellationToken ct)
        {
            // Duration is in milliseconds. Cancellation ends the delay with an
            // OperationCanceledException.
            return Task.Delay(action.Duration, ct);
        }

        private async Task PlayAsync(InstructionWaitReaction action, DramaContext context, CancellationToken ct)
        {
            // With no items, any reaction continues playback, as a plain click-to-continue.
            if (action.Items == null || !action.Items.Any())
            {
                await _waiting.Receive(Enumerable.Empty<Element>(), ct);
                return;
            }

            // Maps each item's element name to its element. ToDictionary throws on two items with
            // the same name.
            var dic = action.Items.ToDictionary(x => x.ElementName, x => context.GetElement<Element>(x.ElementName));

            // Every choice is put into its selection state before listening, so all options are
            // presented before a reaction can be accepted.
            await Task.WhenAll(dic.Select(x => ElementStateManager!.GoToStateAsync(x.Value, "Selection", ct)));
            // A reaction naming an element outside the offered set (a plain tap) is not an answer:
            // the choice waits on until one of the offered elements is chosen.
            Element resultElement;
            do resultElement = await _waiting.Receive(dic.Values, ct);
            while (!dic.Values.Contains(resultElement));

            // Finds the key and item belonging to the chosen element; the earlier loop ensures the
            // element is one of the offered ones.
            var selectedKv = dic.FirstOrDefault(kv => kv.Value == resultElement);
            var selectedItem = action.Items.FirstOrDefault(x => x.ElementName == selectedKv.Key);

            // All other options go to "Unselected" and the chosen one to "Selected", all
            // transitions running together.
            var unselectedElement = dic.Values.Where(x => x != selectedKv.Value);
            await Task.WhenAll(
                unselectedElement.Select(x => ElementStateManager!.GoToStateAsync(x, "Unselected", ct)).Concat(new[]
                {
                    ElementStateManager!.GoToStateAsync(selectedKv.Value, "Selected", ct),
                }));

            // The choice is recorded by instruction Id and item Id only when the instruction has
            // an Id and a state holder was given.
            if (action.Id != null)
            {
                DramaSelectionStateHolder?.Select(action.Id.Value, selectedItem.Id);
            }

            // A choice that names a procedure stores it for the next InstructionLoadProcedure
            // without its own name.
            if (selectedItem is SelectionItemLoadProcedure itemLoadProcedure)
            {
                context.SelectedProcedureName = itemLoadProcedure.ProcedureName;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Races the skippable work against a player reaction on the waiting channel. Whichever
        /// finishes first ends the wait. The work is cancelled when the reaction came first, and
        /// the receive is cancelled when the work finished first, so the next reaction goes to the
        /// next wait.
        /// </summary>
        private async Task RunSkippableAsync(Func<CancellationToken, Task> func, CancellationToken ct)
        {
            // cts cancels only the work. waitingCts is linked to the outer token, so outer
            // cancellation ends the receive.
            using (var cts = new CancellationTokenSource())
            using (var waitingCts = CancellationTokenSource.CreateLinkedTokenSource(ct))
            {
                var waitingTask = _waiting.Receive(Enumerable.Empty<Element>(), waitingCts.Token);
                // WhenAny does not rethrow, so a cancelled or faulted work task or receive does
                // not escape here.
                await Task.WhenAny(waitingTask, func(cts.Token));
                // IsCompleted is also true when the outer token cancelled the receive. In that
                // case the work is cancelled too, and the method returns without throwing.
                if (waitingTask.IsCompleted)
                {
                    cts.Cancel();
                }
                else
                {
                    waitingCts.Cancel();
                }
            }
        }
        #endregion
    }
}
