/*
 * Binds view-model geometry onto RectTransforms: a point to anchoredPosition, a size to sizeDelta,
 * a scale to pivot and localScale, and rotations to pivot and localRotation. Each method returns a
 * composite of Binding objects, so disposing it ends all listening. The nested bindings on a
 * Center point are rebuilt whenever Center itself is replaced. A general Rotation is sent to one
 * of three overloads by its runtime type.
 */
using System;
using BrateVo.Drama.ViewModels;
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    internal static class RectTransformExtensions
    {
        public static IDisposable Bind(this RectTransform rectTransform, Point point)
        {
            var composite = new System.Reactive.Disposables.CompositeDisposable();

            // Both bindings write the whole position, so a change to X alone still re-reads Y. On
            // creation the position is set twice.
            composite.Add(new Binding(point, nameof(Point.X),
                () => { rectTransform.anchoredPosition = point.ToUnityPosition(); }));
            composite.Add(new Binding(point, nameof(Point.Y),
                () => { rectTransform.anchoredPosition = point.ToUnityPosition(); }));

            return composite;
        }

        public static IDisposable Bind(this RectTransform rectTransform, Size size)
        {
            var composite = new System.Reactive.Disposables.CompositeDisposable();

            // Width and Height each rewrite the full sizeDelta.
            composite.Add(new Binding(size, nameof(Size.Width),
                () => { rectTransform.sizeDelta = size.ToUnityVector2(); }));
            composite.Add(new Binding(size, nameof(Size.Height),
                () => { rectTransform.sizeDelta = size.ToUnityVector2(); }));

            return composite;
        }

        public static IDisposable Bind(this RectTransform rectTransform, Scale scale,
            RectTransform owner)
        {
            var composite = new System.Reactive.Disposables.CompositeDisposable();

            // The composite form is needed because Center is itself an object. Replacing it
            // disposes d and with it the X and Y bindings on the old point.
            composite.Add(new Binding(scale, nameof(Scale.Center), (System.Reactive.Disposables.CompositeDisposable d) =>
            {
                if (scale.Center == null)
                {
                    // Without a center the pivot returns to the middle, (0.5, 0.5). The Vector3
                    // converts to a Vector2, dropping z.
                    rectTransform.pivot = new Vector3(0.5f, 0.5f);
                    return;
                }

                // The pivot is computed from the center and owner.sizeDelta as read when X or Y
                // changes. A later change to the owner's size alone does not recompute it.
                d.Add(new Binding(scale.Center, nameof(Point.X),
                    () => { rectTransform.pivot = scale.Center.ToUnityVector2(owner.sizeDelta); }));
                d.Add(new Binding(scale.Center, nameof(Point.Y),
                    () => { rectTransform.pivot = scale.Center.ToUnityVector2(owner.sizeDelta); }));
            }));
            // ScaleX and ScaleY each rewrite the whole localScale.
            composite.Add(new Binding(scale, nameof(Scale.ScaleX),
                () => { rectTransform.localScale = scale.ToUnityVector3(); }));
            composite.Add(new Binding(scale, nameof(Scale.ScaleY),
                () => { rectTransform.localScale = scale.ToUnityVector3(); }));

            return composite;
        }

        public static IDisposable Bind(this RectTransform rectTransform, Rotation rotation, RectTransform owner)
        {
            // Types are checked in this order: quaternion, then angle-axis, then 2D.
            if (rotation is RotationQuaternion rotationQuaternion)
                return rectTransform.Bind(rotationQuaternion);
            if (rotation is RotationAngleAxis rotationAngleAxis)
                return rectTransform.Bind(rotationAngleAxis);
            if (rotation is Rotation2D rotation2D)
                return rectTransform.Bind(rotation2D, owner);

            // Any other rotation type gets an empty composite, so the caller can still dispose the
            // result.
            return new System.Reactive.Disposables.CompositeDisposable();
        }

        public static IDisposable Bind(this RectTransform rectTransform, RotationQuaternion rotation)
        {
            var composite = new System.Reactive.Disposables.CompositeDisposable();

            // Only Value is watched, and the quaternion is rebuilt from the whole rotation.
            composite.Add(new Binding(rotation, nameof(RotationQuaternion.Value),
                () => rectTransform.localRotation = rotation.ToUnityQuaternion()));

            return composite;
        }

        public static IDisposable Bind(this RectTransform rectTransform, RotationAngleAxis rotation)
        {
            var composite = new System.Reactive.Disposables.CompositeDisposable();

            // A change to the angle or to any of the three axis components rebuilds the whole
            // localRotation.
            composite.Add(new Binding(rotation, nameof(RotationAngleAxis.Angle), () => rectTransform.localRotation = rotation.ToUnityQuaternion()));
            composite.Add(new Binding(rotation, nameof(RotationAngleAxis.AxisX), () => rectTransform.localRotation = rotation.ToUnityQuaternion()));
            composite.Add(new Binding(rotation, nameof(RotationAngleAxis.AxisY), () => rectTransform.localRotation = rotation.ToUnityQuaternion()));
            composite.Add(new Binding(rotation, nameof(RotationAngleAxis.AxisZ), () => rectTransform.localRotation = rotation.ToUnityQuaternion()));

            return composite;
        }


        public static IDisposable Bind(this RectTransform rectTransform, Rotation2D rotation, RectTransform owner)
        {
            var composite = new System.Reactive.Disposables.CompositeDisposable();

            // Center is handled as for scale: a missing center puts the pivot in the middle, and
            // replacing Center drops the bindings to the old point.
            composite.Add(new Binding(rotation, nameof(Rotation2D.Center), (System.Reactive.Disposables.CompositeDisposable d) =>
            {
                if (rotation.Center == null)
                {
                    rectTransform.pivot = new Vector3(0.5f, 0.5f);
                    return;
                }
                d.Add(new Binding(rotation.Center, nameof(Point.X),
                    () => { rectTransform.pivot = rotation.Center.ToUnityVector2(owner.sizeDelta); }));
                d.Add(new Binding(rotation.Center, nameof(Point.Y),
                    () => { rectTransform.pivot = rotation.Center.ToUnityVector2(owner.sizeDelta); }));
            }));
            // Only Angle drives localRotation. A center change moves the pivot instead, and Unity
            // rotates about that pivot.
            composite.Add(new Binding(rotation, nameof(Rotation2D.Angle),
                () => rectTransform.localRotation = rotation.ToUnityQuaternion()));

            return composite;
        }
    }
}
