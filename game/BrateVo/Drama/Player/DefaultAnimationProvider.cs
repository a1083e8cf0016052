/*
 * Each element and background animation is built the same way: the property's current value
 * becomes From, the requested target becomes To, and the integer duration becomes a timeline
 * Duration. The timeline is then started with a callback that assigns its Value back to the
 * property, and the task from StartAsync is returned with the caller's cancellation token. The
 * Point, Size, Scale and Color timelines keep reusing one Value object, so once the callback runs,
 * the property refers to that same live instance.
 */
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama.ViewModels;
using WelneLio.Timeline;
using BrateVo.Bcl;

namespace BrateVo.Drama.Player
{
    public class DefaultAnimationProvider : IAnimationProvider
    {
        public Task MoveTo(Element element, int x, int y, int duration, CancellationToken ct)
        {
            var anime = new PointAnimation()
            { From = element.Position, To = new Point(x, y), Duration = new WelneLio.Timeline.Duration(duration) };
            return anime.StartAsync(() => element.Position = anime.Value, ct);
        }

        public Task Resize(Element element, int width, int height, int duration, CancellationToken ct)
        {
            var anime = new SizeAnimation { From = element.Size, To = new Size(width,height), Duration = new WelneLio.Timeline.Duration(duration) };
            return anime.StartAsync(() => element.Size = anime.Value, ct);
        }

        public Task Rotate(Element element, Rotation rotation, int duration, CancellationToken ct)
        {
            // Both ends are wrapped as RotationQuaternion when they are some other Rotation,
            // because RotationAnimation interpolates quaternion values only.
            var anime = new RotationAnimation()
            { From = element.Rotation as RotationQuaternion ?? new RotationQuaternion(element.Rotation.ToQuaternion()), To = rotation as RotationQuaternion ?? new RotationQuaternion(rotation.ToQuaternion()), Duration = new WelneLio.Timeline.Duration(duration) };
            return anime.StartAsync(() => element.Rotation = anime.Value, ct);
        }

        public Task Scale(Element element, double x, double y, int duration, CancellationToken ct)
        {
            var anime = new ScaleAnimation()
            { From = element.Scale, To = new Scale(x, y), Duration = new WelneLio.Timeline.Duration(duration) };
            return anime.StartAsync(() => element.Scale = anime.Value, ct);
        }

        public Task Fade(Element element, double opacity, int duration, CancellationToken ct)
        {
            var anime = new DoubleAnimation()
            { From = element.Opacity, To = opacity, Duration = new WelneLio.Timeline.Duration(duration) };
            return anime.StartAsync(() => element.Opacity = anime.Value, ct);
        }

        /// <summary>
        /// This overload animates only the background's opacity; the overload below animates its
        /// colour through ColorAnimation.
        /// </summary>
        public Task Fade(Background background, double opacity, int duration, CancellationToken ct)
        {
            var anime = new DoubleAnimation()
            { From = background.Opacity, To = opacity, Duration = new WelneLio.Timeline.Duration(duration) };
            return anime.StartAsync(() => background.Opacity = anime.Value, ct);
        }

        public Task Fade(Background background, Color color, int duration, CancellationToken ct)
        {
            var anime = new ColorAnimation()
            { From = background.Color, To = color, Duration = new WelneLio.Timeline.Duration(duration) };
            // After the first callback, background.Color is the animation's Value object, which
            // each Update rewrites channel by channel; the previous Color object is no longer
            // referenced by the background.
            return anime.StartAsync(() => background.Color = anime.Value, ct);
        }

    }
}
