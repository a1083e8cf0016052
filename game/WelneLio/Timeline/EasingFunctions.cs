/*
 * Defines easing curves that map a normalized time to an eased progress value, and connects each
 * one to the GeneratedCommon record and serialization machinery. Each subclass supplies its curve
 * through Function, shaped as an ease-in. The base Ease method reflects or halves that curve to
 * produce ease-out and ease-in-out, so Mode works the same way for every curve. Optional
 * parameters such as amplitude and exponent are stored as nullable floats, where null means use
 * the default, and Serialize and Deserialize handle them after the inherited mode in matching
 * order. Instances come from constructors, from New given an EasingFunctionType, or from the
 * nested Shapes activators, and each type describes its numbered fields to TypeRepository in a
 * static constructor.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Perf;
using System.Runtime.CompilerServices;
using WelneLio.Timeline.Perf;
using GeneratedCommon.Perf.Serialization;
using Integer = System.Int32;
using Number = GeneratedCommon.Serialization.Number;
using GeneratedCommon.Reflection;
using WelneLio;
using WelneLio.Timeline;
using Serial = GeneratedCommon.Serialization;
using GeneratedCommon.Serialization;

namespace WelneLio.Timeline
{
    /// <summary>
    /// Abstract root that holds only the mode; subclasses add curve parameters as record fields
    /// numbered from 1, and every accessor keeps index 0 for mode.
    /// </summary>
    public abstract class EasingFunction : IRecordAccessor, IRecordNumberAccessor, ISerializable
    {
        /// <summary>
        /// Serialize and Deserialize pass this field by ref, which a property could not provide, so
        /// the property below wraps an explicit field.
        /// </summary>
        private EasingMode _Mode;

        static EasingFunction()
        {
            var subTypes = new[] {
                    typeof(BackEase),
                    typeof(BounceEase),
                    typeof(CircleEase),
                    typeof(ElasticEase),
                    typeof(ExponentialEase),
                    typeof(PowerEase),
                    typeof(QuadraticEase),
                    typeof(CubicEase),
                    typeof(QuarticEase),
                    typeof(QuinticEase),
                    typeof(SineEase),
                    typeof(Steps),
            };
            // The descriptor declares mode as field 0 of type EasingMode; each subclass descriptor
            // repeats that entry at the same index, so the accessor case numbers and these field
            // lists must stay in step.
            TypeRepository.Register(typeof(EasingFunction), new MergedBaseTypeInfo(
                typeof(EasingFunction), new[] {
                    new RecordFieldInfo(typeof(EasingMode), "mode", 0, true),
                },
                -1338027078, subTypes, null));
        }

        /// <summary>
        /// Virtual so that the explicit ISerializable.Discriminator below reports the runtime
        /// subclass's tag; New has no case for this base tag and falls back to BackEase for it.
        /// </summary>
        public virtual EasingFunctionType Discriminator => EasingFunctionType.EasingFunction;

        public EasingMode Mode
        {
            get => _Mode;
            set => _Mode = value;
        }

        /// <summary>
        /// A call like new BackEase() binds to the parameterless constructor rather than to the one
        /// with all-optional parameters, because C# prefers the overload that omits no arguments;
        /// _Mode then keeps the enum's default value, which need not be EaseIn.
        /// </summary>
        public EasingFunction()
        {
        }

        /// <summary>
        /// Subclass mode constructors chain here, and only this path applies the EaseIn default.
        /// </summary>
        public EasingFunction(EasingMode mode = EasingMode.EaseIn)
        {
            Mode = mode;
        }

        /// <summary>
        /// Returns a fresh instance with default parameters; BackEase, the abstract base's own tag
        /// and any unlisted value all fall to the default branch, so the result is never null.
        /// </summary>
        public static EasingFunction New(EasingFunctionType disc)
        {
            switch (disc)
            {
                case EasingFunctionType.BounceEase: return new BounceEase();
                case EasingFunctionType.CircleEase: return new CircleEase();
                case EasingFunctionType.ElasticEase: return new ElasticEase();
                case EasingFunctionType.ExponentialEase: return new ExponentialEase();
                case EasingFunctionType.PowerEase: return new PowerEase();
                case EasingFunctionType.QuadraticEase: return new QuadraticEase();
                case EasingFunctionType.CubicEase: return new CubicEase();
                case EasingFunctionType.QuarticEase: return new QuarticEase();
                case EasingFunctionType.QuinticEase: return new QuinticEase();
                case EasingFunctionType.SineEase: return new SineEase();
                case EasingFunctionType.Steps: return new Steps();
                case EasingFunctionType.BackEase:
                default: return new BackEase();
            }
        }

        object IRecordAccessor.Get(int index)
        {
            // Casting to uint sends negative indexes to the default branch together with indexes
            // past the last field, so one switch covers both.
            switch ((uint)index)
            {
                case 0: return Mode;
                default: return null;
            }
        }

        Serial.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch ((uint)index)
            {
                // Mode is exposed as its integer value; SetNumber reverses this by converting back
                // through int.
                case 0: return (Serial.Number)(int)Mode;
                default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch ((uint)index)
            {
                // The cast unboxes, so null or a box of an unrelated type throws; any index other
                // than 0 is silently ignored.
                case 0: Mode = (EasingMode)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Serial.Number value)
        {
            switch ((uint)index)
            {
                // Values outside the defined EasingMode members are stored as they are; Ease then
                // matches none of its modes and returns p unchanged.
                case 0: Mode = (EasingMode)(int)value; break;
            }
        }

        /// <summary>
        /// Forwards to the virtual property so serializers see the concrete subclass's tag rather
        /// than the base one.
        /// </summary>
        int ISerializable.Discriminator => (int)Discriminator;

        /// <summary>
        /// Writes only the mode; subclasses call this first and then append their own fields, so
        /// this write order fixes the order Deserialize must read in.
        /// </summary>
        public virtual void Serialize(ref Formatter f, Indexes i = default)
        {
            EasingModePse.Write(ref f, ref _Mode, default);
        }

        /// <summary>
        /// Reads in the same order Serialize wrote; changing one without the other shifts every
        /// later field.
        /// </summary>
        public virtual void Deserialize(ref Parser p, Indexes i = default)
        {
            EasingModePse.Read(ref p, ref _Mode, default);
        }

        public static IActivator Activator => default(Shapes);
        public struct Shapes : SActivator<EasingFunction>, SRead<EasingFunction>, SWrite<EasingFunction>, IActivator
        {
            /// <summary>
            /// Routes through New, so when reading through the base type the discriminator picks
            /// the subclass, e.g. the ExponentialEase tag yields an ExponentialEase with Exponent
            /// 2.
            /// </summary>
            public EasingFunction CreateInstance(Integer discriminator) => EasingFunction.New((EasingFunctionType)discriminator);
            object IActivator.CreateInstance(Integer discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref EasingFunction x, Indexes i = default) => f.WriteClass(ref x, i);
            public bool Read(ref Parser p, ref EasingFunction x, Indexes i = default) => p.ReadClass<EasingFunction, Shapes>(ref x, i);
        }

        /// <summary>
        /// Computes Value for the given transition.
        /// </summary>
        /// <param name="p">normalized (0 .. 1) transition time</param>
        /// <returns>result value</returns>
        public float Ease(float p)
        {
            // Each test reads Mode rather than the updated p, and Mode equals at most one of the
            // three values, so only one branch changes p; any other mode value leaves p as it is,
            // which is linear.
            if (Mode == EasingMode.EaseIn) p = Function(p);
            // Ease-out is the ease-in curve rotated about (0.5, 0.5): with CircleEase, p = 0.25
            // gives 1 - Function(0.75) = 1 - (1 - sqrt(0.4375)) ≈ 0.661.
            if (Mode == EasingMode.EaseOut) p = 1 - Function(1 - p);
            if (Mode == EasingMode.EaseInOut)
            {
                // The first half runs the curve at double speed and halves it, and the second half
                // mirrors it, so both halves meet at 0.5 when Function(1) is 1; with CircleEase, p
                // = 0.25 gives (1 - sqrt(0.75)) / 2 ≈ 0.067 and p = 0.75 gives ≈ 0.933.
                if (p <= 0.5f)
                    p = Function(2 * p) / 2;
                else
                    p = (2 - Function(2 * (1 - p))) / 2;
            }

            // p is not clamped, so values outside 0..1 reach Function directly, and some curves
            // are undefined there, such as CircleEase giving NaN beyond ±1.
            return p;
        }

        /// <summary>
        /// Each subclass implements an ease-in curve over t in 0..1; the curves below start at or
        /// near 0 and end at or near 1, which is what lets the Ease halves join at 0.5.
        /// </summary>
        protected abstract float Function(float t);
    }

    /// <summary>
    /// Provides an ease effect based on a back function.
    /// </summary>
    public class BackEase : EasingFunction, IRecordAccessor, IRecordNumberAccessor, ISerializable
    {
        private const float DefaultAmplitude = 1.0f;

        /// <summary>
        /// Null means unset; Serialize writes this nullable itself, so an unset amplitude stays
        /// distinct from an explicit 1.0.
        /// </summary>
        private float? _AmplitudeInternal = null;
        /// <summary>
        /// The getter substitutes DefaultAmplitude for null, while the setter always stores a
        /// value, even 1.0.
        /// </summary>
        public float Amplitude
        {
            set => AmplitudeInternal = value;
            get => AmplitudeInternal ?? DefaultAmplitude;
        }

        /// <summary>
        /// Gives the record accessors and the constructor access to the unset state that Amplitude
        /// hides.
        /// </summary>
        internal float? AmplitudeInternal
        {
            get => _AmplitudeInternal;
            set => _AmplitudeInternal = value;
        }

        public override EasingFunctionType Discriminator => EasingFunctionType.BackEase;

        static BackEase()
        {
            // Repeats mode at index 0 and adds amplitude as field 1, matching the case numbers in
            // Get, Set, GetNumber and SetNumber below.
            TypeRepository.Register(typeof(BackEase), new MergedChildTypeInfo(
                typeof(BackEase), new[] {
                    new RecordFieldInfo(typeof(EasingMode), "mode", 0, true),
                    new RecordFieldInfo(typeof(float?), "amplitude", 1, true),
                },
                -1924349809, () => new BackEase(), 1, null));
        }

        public BackEase()
        {
        }

        /// <summary>
        /// Passing null for amplitudeInternal keeps the 1.0 default without storing it.
        /// </summary>
        public BackEase(EasingMode mode = EasingMode.EaseIn, float? amplitudeInternal = null)
            : base(mode)
        {
            AmplitudeInternal = amplitudeInternal;
        }

        /// <summary>
        /// Explicit interface members are not virtual; because BackEase lists the interfaces again,
        /// interface calls on a BackEase reach this version, which also knows field 1.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch ((uint)index)
            {
                case 0: return Mode;
                // Boxing a nullable yields null when unset and a boxed float when set.
                case 1: return AmplitudeInternal;
                default: return null;
            }
        }

        Serial.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch ((uint)index)
            {
                case 0: return (Serial.Number)(int)Mode;
                case 1: return (Serial.Number)AmplitudeInternal;
                default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch ((uint)index)
            {
                case 0: Mode = (EasingMode)value; break;
                // A null value clears back to the default amplitude; a boxed float also unboxes
                // into float?.
                case 1: AmplitudeInternal = (float?)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Serial.Number value)
        {
            switch ((uint)index)
            {
                case 0: Mode = (EasingMode)(int)value; break;
                case 1: AmplitudeInternal = (float?)value; break;
            }
        }

        public override void Serialize(ref Formatter f, Indexes i = default)
        {
            base.Serialize(ref f, i);
            // Appended after the mode written by the base call, matching the field numbering.
            SerializeExetnsions.Write(ref f, ref _AmplitudeInternal, default);
        }

        public override void Deserialize(ref Parser p, Indexes i = default)
        {
            base.Deserialize(ref p, i);
            // Mirrors Serialize exactly: base mode first, then amplitude.
            SerializeExetnsions.Read(ref p, ref _AmplitudeInternal, default);
        }

        public new static IActivator Activator => default(Shapes);
        /// <summary>
        /// The new modifier hides the base Shapes and Activator, so BackEase.Activator is typed to
        /// BackEase, while EasingFunction.Activator still dispatches through New.
        /// </summary>
        public new struct Shapes : SActivator<BackEase>, SRead<BackEase>, SWrite<BackEase>, IActivator
        {
            /// <summary>
            /// The discriminator is ignored because this activator can only produce BackEase.
            /// </summary>
            public BackEase CreateInstance(Integer discriminator) => new BackEase();
            object IActivator.CreateInstance(Integer discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref BackEase x, Indexes i = default) => f.WriteClass(ref x, i);
            public bool Read(ref Parser p, ref BackEase x, Indexes i = default) => p.ReadClass<BackEase, Shapes>(ref x, i);
        }

        protected override float Function(float t)
        {
            // A cubic minus a sine hump scaled by t and Amplitude, which dips below zero before
            // rising; with Amplitude 1, t = 0.5 gives 0.125 - 0.5 = -0.375, and at t = 1 the sine
            // term is near zero, leaving about 1. Amplitude 0 reduces the curve to a plain cubic,
            // and larger values deepen the dip.
            return (float)(t * t * t - t * Amplitude * Math.Sin(t * Math.PI));
        }
    }

    /// <summary>
    /// Provides an ease effect based on a Bounce function.
    /// </summary>
    public class BounceEase : EasingFunction, IRecordAccessor, IRecordNumberAccessor, ISerializable
    {
        public override EasingFunctionType Discriminator => EasingFunctionType.BounceEase;

        static BounceEase()
        {
            // Mode is the only field, so Serialize and Deserialize below just defer to the base.
            TypeRepository.Register(typeof(BounceEase), new MergedChildTypeInfo(
                typeof(BounceEase), new[] {
                    new RecordFieldInfo(typeof(EasingMode), "mode", 0, true),
                },
                -632808559, () => new BounceEase(), 2, null));
        }

        public BounceEase()
        {
        }

        public BounceEase(EasingMode mode = EasingMode.EaseIn)
            : base(mode)
        {
        }

        object IRecordAccessor.Get(int index)
        {
            switch ((uint)index)
            {
                case 0: return Mode;
                default: return null;
            }
        }

        Serial.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch ((uint)index)
            {
                case 0: return (Serial.Number)(int)Mode;
                default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch ((uint)index)
            {
                case 0: Mode = (EasingMode)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Serial.Number value)
        {
            switch ((uint)index)
            {
                case 0: Mode = (EasingMode)(int)value; break;
            }
        }

        public override void Serialize(ref Formatter f, Indexes i = default)
        {
            base.Serialize(ref f, i);
        }

        public override void Deserialize(ref Parser p, Indexes i = default)
        {
            base.Deserialize(ref p, i);
        }

        public new static IActivator Activator => default(Shapes);
        public new struct Shapes : SActivator<BounceEase>, SRead<BounceEase>, SWrite<BounceEase>, IActivator
        {
            public BounceEase CreateInstance(Integer discriminator) => new BounceEase();
            object IActivator.CreateInstance(Integer discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref BounceEase x, Indexes i = default) => f.WriteClass(ref x, i);
            public bool Read(ref Parser p, ref BounceEase x, Indexes i = default) => p.ReadClass<BounceEase, Shapes>(ref x, i);
        }

        protected override float Function(float t)
        {
            // The bounce below is the ease-out shape; it is taken at 1 - t and flipped, so the
            // core is the ease-in shape like the other curves.
            t = 1 - t;
            // Four parabolas share the coefficient 7.5625, which is 1 / 0.363636², so the first
            // rises from 0 to 1 at t = 0.363636; each later one is centred mid-interval (0.545454,
            // 0.818181, 0.9545454) with minimum 0.75, 0.9375 or 0.984375 and returns to about 1 at
            // its edges, giving shrinking bounces.
            if (t < 0.363636f)
                t = 7.5625f * t * t;
            else if (t < 0.727272f)
            {
                var f = 7.5625f;
                var g = t - 0.545454f;
                // Assigning g to t first makes f * g * t equal f * g²; at the left edge t =
                // 0.363636, g = -0.181818, and 7.5625 * 0.0331 + 0.75 ≈ 1, so the segments join.
                t = g;
                t = f * g * t + 0.75f;
            }
            else if (t < 0.90909f)
            {
                var i = 7.5625f;
                var p = t - 0.818181f;
                t = p;
                t = i * p * t + 0.9375f;
            }
            else
            {
                var q = 7.5625f;
                var r = t - 0.9545454f;
                t = r;
                t = q * r * t + 0.984375f;
            }

            // For example, Function(0.5) flips to t = 0.5, takes the second branch with g =
            // -0.045454, gets 7.5625 * 0.002066 + 0.75 ≈ 0.7656, and returns ≈ 0.234; Function(0)
            // lands in the last branch at about 1 and returns about 0.
            return 1 - t;
        }
    }

    /// <summary>
    /// Provides an ease effect based on a circle function.
    /// </summary>
    public class CircleEase : EasingFunction, IRecordAccessor, IRecordNumberAccessor, ISerializable
    {
        public override EasingFunctionType Discriminator => EasingFunctionType.CircleEase;

        static CircleEase()
        {
            // Mode is the only field, so serialization is just the base mode.
            TypeRepository.Register(typeof(CircleEase), new MergedChildTypeInfo(
                typeof(CircleEase), new[] {
                    new RecordFieldInfo(typeof(EasingMode), "mode", 0, true),
                },
                -1561054469, () => new CircleEase(), 3, null));
        }

        public CircleEase()
        {
        }

        public CircleEase(EasingMode mode = EasingMode.EaseIn)
            : base(mode)
        {
        }

        object IRecordAccessor.Get(int index)
        {
            switch ((uint)index)
            {
                case 0: return Mode;
                default: return null;
            }
        }

        Serial.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch ((uint)index)
            {
                case 0: return (Serial.Number)(int)Mode;
                default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch ((uint)index)
            {
                case 0: Mode = (EasingMode)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Serial.Number value)
        {
            switch ((uint)index)
            {
                case 0: Mode = (EasingMode)(int)value; break;
            }
        }

        public override void Serialize(ref Formatter f, Indexes i = default)
        {
            base.Serialize(ref f, i);
        }

        public override void Deserialize(ref Parser p, Indexes i = default)
        {
            base.Deserialize(ref p, i);
        }

        public new static IActivator Activator => default(Shapes);
        public new struct Shapes : SActivator<CircleEase>, SRead<CircleEase>, SWrite<CircleEase>, IActivator
        {
            public CircleEase CreateInstance(Integer discriminator) => new CircleEase();
            object IActivator.CreateInstance(Integer discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref CircleEase x, Indexes i = default) => f.WriteClass(ref x, i);
            public bool Read(ref Parser p, ref CircleEase x, Indexes i = default) => p.ReadClass<CircleEase, Shapes>(ref x, i);
        }

        protected override float Function(float t)
        {
            // A quarter circle: 0 at t = 0, 1 at t = 1, and 1 - sqrt(0.75) ≈ 0.134 at t = 0.5; for
            // |t| > 1 the square root of a negative number is NaN.
            return (float)(1 - Math.Sqrt(1 - t * t));
        }
    }

    /// <summary>
    /// Provides an ease effect based on an elastic function.
    /// </summary>
    public class ElasticEase : EasingFunction, IRecordAccessor, IRecordNumberAccessor, ISerializable
    {
        public override EasingFunctionType Discriminator => EasingFunctionType.ElasticEase;

        static ElasticEase()
        {
            // Mode is the only field; the period is a local constant and is not stored or
            // serialized.
            TypeRepository.Register(typeof(ElasticEase), new MergedChildTypeInfo(
                typeof(ElasticEase), new[] {
                    new RecordFieldInfo(typeof(EasingMode), "mode", 0, true),
                },
                -2021046386, () => new ElasticEase(), 4, null));
        }

        public ElasticEase()
        {
        }

        public ElasticEase(EasingMode mode = EasingMode.EaseIn)
            : base(mode)
        {
        }

        object IRecordAccessor.Get(int index)
        {
            switch ((uint)index)
            {
                case 0: return Mode;
                default: return null;
            }
        }

        Serial.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch ((uint)index)
            {
                case 0: return (Serial.Number)(int)Mode;
                default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch ((uint)index)
            {
                case 0: Mode = (EasingMode)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Serial.Number value)
        {
            switch ((uint)index)
            {
                case 0: Mode = (EasingMode)(int)value; break;
            }
        }

        public override void Serialize(ref Formatter f, Indexes i = default)
        {
            base.Serialize(ref f, i);
        }

        public override void Deserialize(ref Parser p, Indexes i = default)
        {
            base.Deserialize(ref p, i);
        }

        public new static IActivator Activator => default(Shapes);
        public new struct Shapes : SActivator<ElasticEase>, SRead<ElasticEase>, SWrite<ElasticEase>, IActivator
        {
            public ElasticEase CreateInstance(Integer discriminator) => new ElasticEase();
            object IActivator.CreateInstance(Integer discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref ElasticEase x, Indexes i = default) => f.WriteClass(ref x, i);
            public bool Read(ref Parser p, ref ElasticEase x, Indexes i = default) => p.ReadClass<ElasticEase, Shapes>(ref x, i);
        }

        protected override float Function(float t)
        {
            // Without this early return, t = 0 would flip to 1 and the formula below would give
            // -(2^-10 * sin(π/6)) ≈ -0.00049 instead of 0.
            if (t == 0) return 0;
            // At t = 1 the formula gives -(1 * sin(-π/2)) = 1 only up to rounding; returning early
            // makes the end exact.
            if (t == 1) return 1;
            var p = 0.3f; // this is the period. 
            // With asin(1) = π/2 this works out to p / 4 = 0.075, a phase shift that puts the sine
            // at -π/2 when the flipped t is 0, so the curve finishes at its peak of 1.
            var s = p / (2 * Math.PI) * Math.Asin(1);
            // The ease-out shape taken at 1 - t and flipped, so the core is the ease-in shape.
            t = 1 - t;
            // 2^(-10t) damps the sine as the flipped t grows, so oscillation is large near the end
            // of the ease-in and fades toward its start; the sine completes one cycle every 0.3 of
            // t.
            return (float)-(Math.Pow(2, -10 * t) * Math.Sin((t * 1 - s) * (2 * Math.PI) / p));
        }
    }

    /// <summary>
    /// Provides an ease effect based on an exponential function.
    /// </summary>
    public class ExponentialEase : EasingFunction, IRecordAccessor, IRecordNumberAccessor, ISerializable
    {
        private const float DefaultExponent = 2.0f;

        /// <summary>
        /// Null means unset, and Serialize writes the nullable, so an unset exponent stays distinct
        /// from an explicit 2.0.
        /// </summary>
        private float? _ExponentInternal = null;
        public float Exponent
        {
            set => ExponentInternal = value;
            // The getter substitutes DefaultExponent for null, while the setter always stores a
            // value.
            get => ExponentInternal ?? DefaultExponent;
        }

        internal float? ExponentInternal
        {
            get => _ExponentInternal;
            set => _ExponentInternal = value;
        }

        public override EasingFunctionType Discriminator => EasingFunctionType.ExponentialEase;

        static ExponentialEase()
        {
            // Repeats mode at index 0 and adds exponent as field 1, matching the accessor case
            // numbers below.
            TypeRepository.Register(typeof(ExponentialEase), new MergedChildTypeInfo(
                typeof(ExponentialEase), new[] {
                    new RecordFieldInfo(typeof(EasingMode), "mode", 0, true),
                    new RecordFieldInfo(typeof(float?), "exponent", 1, true),
                },
                375948293, () => new ExponentialEase(), 5, null));
        }

        public ExponentialEase()
        {
        }

        public ExponentialEase(EasingMode mode = EasingMode.EaseIn, float? exponentInternal = null)
            : base(mode)
        {
            // Passing null for exponentInternal keeps the default of 2 without storing it.
            ExponentInternal = exponentInternal;
        }

        object IRecordAccessor.Get(int index)
        {
            switch ((uint)index)
            {
                case 0: return Mode;
                case 1: return ExponentInternal;
                default: return null;
            }
        }

        Serial.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch ((uint)index)
            {
                case 0: return (Serial.Number)(int)Mode;
                case 1: return (Serial.Number)ExponentInternal;
                default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch ((uint)index)
            {
                case 0: Mode = (EasingMode)value; break;
                // A null value clears back to the default exponent; a boxed float also unboxes
                // into float?.
                case 1: ExponentInternal = (float?)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Serial.Number value)
        {
            switch ((uint)index)
            {
                case 0: Mode = (EasingMode)(int)value; break;
                case 1: ExponentInternal = (float?)value; break;
            }
        }

        public override void Serialize(ref Formatter f, Indexes i = default)
        {
            base.Serialize(ref f, i);
            // Appended after the base mode; Deserialize reads the two in the same order.
            SerializeExetnsions.Write(ref f, ref _ExponentInternal, default);
        }

        public override void Deserialize(ref Parser p, Indexes i = default)
        {
            base.Deserialize(ref p, i);
            SerializeExetnsions.Read(ref p, ref _ExponentInternal, default);
        }

        public new static IActivator Activator => default(Shapes);
        public new struct Shapes : SActivator<ExponentialEase>, SRead<ExponentialEase>, SWrite<ExponentialEase>, IActivator
        {
            public ExponentialEase CreateInstance(Integer discriminator) => new ExponentialEase();
            object IActivator.CreateInstance(Integer discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref ExponentialEase x, Indexes i = default) => f.WriteClass(ref x, i);
            public bool Read(ref Parser p, ref ExponentialEase x, Indexes i = default) => p.ReadClass<ExponentialEase, Shapes>(ref x, i);
        }

        protected override float Function(float t)
        {
            // Subtracting 1 and dividing by e^k - 1 pins the ends at 0 and 1. With the default k =
            // 2, t = 0.5 gives (e - 1) / (e² - 1) ≈ 0.269, while k = -2 bends the curve the other
            // way and gives ≈ 0.731. Exponent 0 makes both parts zero, so the result is NaN.
            return (float)((Math.Exp(Exponent * t) - 1) /
                           (Math.Exp(Exponent) - 1));
        }
    }
}
