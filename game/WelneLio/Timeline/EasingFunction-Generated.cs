/*
 * Easing curves for timelines. Each one is a subclass of EasingFunction that overrides Function to
 * turn progress t into an eased value and reports its kind through Discriminator. Every class
 * pairs its curve with the same plumbing. A static constructor registers the field list with
 * TypeRepository, and indexed Get/Set accessors expose those fields by position: 0 for Mode, 1 for
 * any curve parameter. Serialize and Deserialize handle the base data and then the optional
 * parameter, in the same order. A nested Shapes struct lets the formatter and parser create, write
 * and read instances. Curve parameters are kept as nullables, so an unset value stays distinct
 * from its default.
 */
namespace WelneLio.Timeline
{
#pragma warning disable
    using System;
    using System.Buffers;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.ConstrainedExecution;
    using GeneratedCommon;
    using GeneratedCommon.Perf;
    using GeneratedCommon.Reflection;
    using GeneratedCommon.Perf.Serialization;
    using GeneratedCommon.Serialization;
    public partial class PowerEase : global::WelneLio.Timeline.EasingFunction
    {
        /// <summary>
        /// Used by Power only while PowerInternal is null. It is never stored, so an unset exponent
        /// reads as 2 but is still serialized as null.
        /// </summary>
        const double DefaultPower = 2d;
        /// <summary>
        /// Backing storage for PowerInternal. Serialize and Deserialize pass it by ref directly, so
        /// the serialized form holds the raw nullable and not the defaulted Power.
        /// </summary>
        double? _PowerInternal;
        /// <summary>
        /// Reads through PowerInternal, falling back to DefaultPower. The setter stores any double
        /// as given, and once set the value can only return to the default through PowerInternal.
        /// </summary>
        public double Power { get { return PowerInternal != null ? (double)PowerInternal : DefaultPower; } set { PowerInternal = value; } }
        /// <summary>
        /// Raises t to Power in double precision and narrows the result to float. With Power 3, t =
        /// 0.5 gives 0.125; with the default of 2 this is the same curve as QuadraticEase.
        /// </summary>
        protected override float Function(float t)
        {
            return (float)(Math.Pow(t, this.Power));
        }
        /// <summary>
        /// Identifies the concrete curve kind; EasingFunctionTypeExtensions.Shapes writes values of
        /// this enum as plain ints.
        /// </summary>
        public override EasingFunctionType Discriminator => EasingFunctionType.PowerEase;
        /// <summary>
        /// Internal nullable view of the exponent, where null means use DefaultPower. The record
        /// accessors and the two-argument constructor write it directly instead of going through
        /// the Power setter.
        /// </summary>
        internal double? PowerInternal { get { return _PowerInternal; } set { _PowerInternal = value; } }
    }
    public partial class PowerEase : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Sets nothing, so PowerInternal stays null. A call written as new PowerEase() binds here
        /// rather than to the optional-parameter overload, because C# prefers the candidate that
        /// needs no default arguments.
        /// </summary>
        public PowerEase() { }
        /// <summary>
        /// Takes the raw nullable, so passing null (the default) keeps Power on DefaultPower
        /// instead of fixing it at 2.
        /// </summary>
        public PowerEase(EasingMode mode = default(EasingMode), double? powerInternal = default(double?))
        {
            this.Mode = mode;
            this.PowerInternal = powerInternal;
        }
        static PowerEase()
        {
            // Runs once, before the first instance is created or any static member is used. Field
            // positions 0 ("mode") and 1 ("power") must stay in step with the switch cases in Get,
            // GetNumber, Set and SetNumber. The lambda gives the repository a way to build empty
            // instances.
            TypeRepository.Register(typeof(global::WelneLio.Timeline.PowerEase), new MergedChildTypeInfo(typeof(global::WelneLio.Timeline.PowerEase), new RecordFieldInfo[] { new RecordFieldInfo(typeof(global::WelneLio.Timeline.EasingMode), "mode", 0, true), new RecordFieldInfo(typeof(double?), "power", 1, true), }, 1405948549, static () => new global::WelneLio.Timeline.PowerEase(), 6));
        }
        /// <summary>
        /// Index 1 returns the boxed PowerInternal, so an unset exponent comes back as null rather
        /// than 2. Unknown indexes return null instead of throwing.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Mode;
                case 1: return this.PowerInternal;
                default: return null;
            }
        }
        /// <summary>
        /// Mode is converted through int, so the enum's numeric value is what gets exposed. Unknown
        /// indexes yield default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)(int)this.Mode;
                case 1: return (Number)this.PowerInternal;
                default: return default(Number);
            }
        }
        /// <summary>
        /// Unboxes value with a direct cast, so index 1 accepts null or a boxed double; a boxed
        /// float or any other numeric type throws InvalidCastException. Unknown indexes are
        /// ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)value);
                    break;
                case 1:
                    this.PowerInternal = ((double?)value);
                    break;
                default: break;
            }
        }
        /// <summary>
        /// For Mode the Number goes through int before becoming the enum; index 1 relies on
        /// Number's conversion to double?. Unknown indexes are ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)(int)value);
                    break;
                case 1:
                    this.PowerInternal = ((double?)value);
                    break;
                default: break;
            }
        }
    }
    public partial class PowerEase : ISerializable
    {
        /// <summary>
        /// Order matters: base data is written first and the exponent after it. Deserialize reads
        /// in the same order, so any new field must be added at the same position in both methods.
        /// </summary>
        public override void Serialize(ref Formatter f, Indexes i = default(Indexes))
        {
            base.Serialize(ref f, i);
            // Writes the nullable backing field rather than Power, so a default exponent
            // round-trips as null.
            f.Write(ref this._PowerInternal, default(Indexes));
        }
        public override void Deserialize(ref Parser p, Indexes i = default(Indexes))
        {
            base.Deserialize(ref p, i);
            // Reads straight into the backing field, bypassing the Power setter.
            p.Read(ref this._PowerInternal, default(Indexes));
        }
    }
    public partial class PowerEase : ISerializable
    {
        /// <summary>
        /// Builds a new Shapes each time it is read. The struct has no fields, so every copy
        /// behaves the same; returning it as IActivator boxes it.
        /// </summary>
        public static IActivator Activator => new PowerEase.Shapes();
        /// <summary>
        /// Lets the serializer create, write and read PowerEase; Read passes Shapes itself as the
        /// type argument to ReadClass.
        /// </summary>
        public struct Shapes : SActivator<PowerEase>, SRead<PowerEase>, SWrite<PowerEase>, IActivator
        {
            /// <summary>
            /// Ignores the discriminator and returns a fresh instance with PowerInternal null, so
            /// Power reads as 2.
            /// </summary>
            public PowerEase CreateInstance(int discriminator) => new PowerEase();
            /// <summary>
            /// Explicit IActivator form that forwards to the typed method, so both paths build the
            /// same object.
            /// </summary>
            object IActivator.CreateInstance(int discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref PowerEase x, Indexes i = default(Indexes)) => f.WriteClass<PowerEase>(ref x, i);
            /// <summary>
            /// Returns whatever ReadClass reports; x is passed by ref, so ReadClass may assign a
            /// different instance to it.
            /// </summary>
            public bool Read(ref Parser p, ref PowerEase x, Indexes i = default(Indexes)) => p.ReadClass<PowerEase, Shapes>(ref x, i);
        }
    }
    public partial class QuadraticEase : global::WelneLio.Timeline.EasingFunction
    {
        /// <summary>
        /// t = 0.5 gives 0.25, and the ends map to themselves: 0 to 0 and 1 to 1.
        /// </summary>
        protected override float Function(float t)
        {
            return t * t;
        }
        public override EasingFunctionType Discriminator => EasingFunctionType.QuadraticEase;
    }
    public partial class QuadraticEase : IRecordAccessor, IRecordNumberAccessor
    {
        public QuadraticEase() { }
        /// <summary>
        /// Mode is the only value set here, so this overload and the empty constructor differ only
        /// in the Mode they leave behind.
        /// </summary>
        public QuadraticEase(EasingMode mode = default(EasingMode))
        {
            this.Mode = mode;
        }
        static QuadraticEase()
        {
            // Registers only "mode" at position 0, matching the single case in each accessor
            // switch below.
            TypeRepository.Register(typeof(global::WelneLio.Timeline.QuadraticEase), new MergedChildTypeInfo(typeof(global::WelneLio.Timeline.QuadraticEase), new RecordFieldInfo[] { new RecordFieldInfo(typeof(global::WelneLio.Timeline.EasingMode), "mode", 0, true), }, -473197771, static () => new global::WelneLio.Timeline.QuadraticEase(), 7));
        }
        /// <summary>
        /// Only index 0 is mapped; any other index returns null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Mode;
                default: return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)(int)this.Mode;
                default: return default(Number);
            }
        }
        /// <summary>
        /// Casts value directly to EasingMode; other indexes are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)value);
                    break;
                default: break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)(int)value);
                    break;
                default: break;
            }
        }
    }
    public partial class QuadraticEase : ISerializable
    {
        /// <summary>
        /// Writes nothing beyond the base data. Deserialize mirrors this, so both must change
        /// together if a field is added.
        /// </summary>
        public override void Serialize(ref Formatter f, Indexes i = default(Indexes))
        {
            base.Serialize(ref f, i);
        }
        public override void Deserialize(ref Parser p, Indexes i = default(Indexes))
        {
            base.Deserialize(ref p, i);
        }
    }
    public partial class QuadraticEase : ISerializable
    {
        public static IActivator Activator => new QuadraticEase.Shapes();
        public struct Shapes : SActivator<QuadraticEase>, SRead<QuadraticEase>, SWrite<QuadraticEase>, IActivator
        {
            /// <summary>
            /// Returns a fresh instance whatever the discriminator.
            /// </summary>
            public QuadraticEase CreateInstance(int discriminator) => new QuadraticEase();
            object IActivator.CreateInstance(int discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref QuadraticEase x, Indexes i = default(Indexes)) => f.WriteClass<QuadraticEase>(ref x, i);
            public bool Read(ref Parser p, ref QuadraticEase x, Indexes i = default(Indexes)) => p.ReadClass<QuadraticEase, Shapes>(ref x, i);
        }
    }
    public partial class CubicEase : global::WelneLio.Timeline.EasingFunction
    {
        protected override float Function(float t)
        {
            // t = 0.5 gives 0.125. Compared with QuadraticEase the curve is flatter near 0 and
            // steeper near 1 (slope 3 instead of 2 at t = 1).
            return t * t * t;
        }
        public override EasingFunctionType Discriminator => EasingFunctionType.CubicEase;
    }
    public partial class CubicEase : IRecordAccessor, IRecordNumberAccessor
    {
        public CubicEase() { }
        public CubicEase(EasingMode mode = default(EasingMode))
        {
            this.Mode = mode;
        }
        static CubicEase()
        {
            // Same single-field registration as QuadraticEase, with its own numbers and factory.
            TypeRepository.Register(typeof(global::WelneLio.Timeline.CubicEase), new MergedChildTypeInfo(typeof(global::WelneLio.Timeline.CubicEase), new RecordFieldInfo[] { new RecordFieldInfo(typeof(global::WelneLio.Timeline.EasingMode), "mode", 0, true), }, 421845023, static () => new global::WelneLio.Timeline.CubicEase(), 8));
        }
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Mode;
                default: return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)(int)this.Mode;
                default: return default(Number);
            }
        }
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)value);
                    break;
                default: break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)(int)value);
                    break;
                default: break;
            }
        }
    }
    public partial class CubicEase : ISerializable
    {
        public override void Serialize(ref Formatter f, Indexes i = default(Indexes))
        {
            base.Serialize(ref f, i);
        }
        public override void Deserialize(ref Parser p, Indexes i = default(Indexes))
        {
            base.Deserialize(ref p, i);
        }
    }
    public partial class CubicEase : ISerializable
    {
        public static IActivator Activator => new CubicEase.Shapes();
        public struct Shapes : SActivator<CubicEase>, SRead<CubicEase>, SWrite<CubicEase>, IActivator
        {
            public CubicEase CreateInstance(int discriminator) => new CubicEase();
            object IActivator.CreateInstance(int discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref CubicEase x, Indexes i = default(Indexes)) => f.WriteClass<CubicEase>(ref x, i);
            public bool Read(ref Parser p, ref CubicEase x, Indexes i = default(Indexes)) => p.ReadClass<CubicEase, Shapes>(ref x, i);
        }
    }
    public partial class QuarticEase : global::WelneLio.Timeline.EasingFunction
    {
        protected override float Function(float t)
        {
            // t = 0.5 gives 0.0625; the ends still map to 0 and 1.
            return t * t * t * t;
        }
        public override EasingFunctionType Discriminator => EasingFunctionType.QuarticEase;
    }
    public partial class QuarticEase : IRecordAccessor, IRecordNumberAccessor
    {
        public QuarticEase() { }
        public QuarticEase(EasingMode mode = default(EasingMode))
        {
            this.Mode = mode;
        }
        static QuarticEase()
        {
            TypeRepository.Register(typeof(global::WelneLio.Timeline.QuarticEase), new MergedChildTypeInfo(typeof(global::WelneLio.Timeline.QuarticEase), new RecordFieldInfo[] { new RecordFieldInfo(typeof(global::WelneLio.Timeline.EasingMode), "mode", 0, true), }, 638734114, static () => new global::WelneLio.Timeline.QuarticEase(), 9));
        }
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Mode;
                default: return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)(int)this.Mode;
                default: return default(Number);
            }
        }
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)value);
                    break;
                default: break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)(int)value);
                    break;
                default: break;
            }
        }
    }
    public partial class QuarticEase : ISerializable
    {
        public override void Serialize(ref Formatter f, Indexes i = default(Indexes))
        {
            base.Serialize(ref f, i);
        }
        public override void Deserialize(ref Parser p, Indexes i = default(Indexes))
        {
            base.Deserialize(ref p, i);
        }
    }
    public partial class QuarticEase : ISerializable
    {
        public static IActivator Activator => new QuarticEase.Shapes();
        public struct Shapes : SActivator<QuarticEase>, SRead<QuarticEase>, SWrite<QuarticEase>, IActivator
        {
            public QuarticEase CreateInstance(int discriminator) => new QuarticEase();
            object IActivator.CreateInstance(int discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref QuarticEase x, Indexes i = default(Indexes)) => f.WriteClass<QuarticEase>(ref x, i);
            public bool Read(ref Parser p, ref QuarticEase x, Indexes i = default(Indexes)) => p.ReadClass<QuarticEase, Shapes>(ref x, i);
        }
    }
    public partial class QuinticEase : global::WelneLio.Timeline.EasingFunction
    {
        protected override float Function(float t)
        {
            // t = 0.5 gives 0.03125, the same as PowerEase with Power 5 up to float rounding.
            return t * t * t * t * t;
        }
        public override EasingFunctionType Discriminator => EasingFunctionType.QuinticEase;
    }
    public partial class QuinticEase : IRecordAccessor, IRecordNumberAccessor
    {
        public QuinticEase() { }
        public QuinticEase(EasingMode mode = default(EasingMode))
        {
            this.Mode = mode;
        }
        static QuinticEase()
        {
            TypeRepository.Register(typeof(global::WelneLio.Timeline.QuinticEase), new MergedChildTypeInfo(typeof(global::WelneLio.Timeline.QuinticEase), new RecordFieldInfo[] { new RecordFieldInfo(typeof(global::WelneLio.Timeline.EasingMode), "mode", 0, true), }, 1743910142, static () => new global::WelneLio.Timeline.QuinticEase(), 10));
        }
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Mode;
                default: return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)(int)this.Mode;
                default: return default(Number);
            }
        }
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)value);
                    break;
                default: break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)(int)value);
                    break;
                default: break;
            }
        }
    }
    public partial class QuinticEase : ISerializable
    {
        public override void Serialize(ref Formatter f, Indexes i = default(Indexes))
        {
            base.Serialize(ref f, i);
        }
        public override void Deserialize(ref Parser p, Indexes i = default(Indexes))
        {
            base.Deserialize(ref p, i);
        }
    }
    public partial class QuinticEase : ISerializable
    {
        public static IActivator Activator => new QuinticEase.Shapes();
        public struct Shapes : SActivator<QuinticEase>, SRead<QuinticEase>, SWrite<QuinticEase>, IActivator
        {
            public QuinticEase CreateInstance(int discriminator) => new QuinticEase();
            object IActivator.CreateInstance(int discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref QuinticEase x, Indexes i = default(Indexes)) => f.WriteClass<QuinticEase>(ref x, i);
            public bool Read(ref Parser p, ref QuinticEase x, Indexes i = default(Indexes)) => p.ReadClass<QuinticEase, Shapes>(ref x, i);
        }
    }
    public partial class SineEase : global::WelneLio.Timeline.EasingFunction
    {
        protected override float Function(float t)
        {
            // 1 - sin((1 - t)·π/2) equals 1 - cos(t·π/2): t = 0 gives 0, t = 0.5 gives about
            // 0.2929, and t = 1 gives 1. The result is computed in double and narrowed to float.
            return (float)(1 - Math.Sin((1 - t) * System.Math.PI / 2));
        }
        public override EasingFunctionType Discriminator => EasingFunctionType.SineEase;
    }
    public partial class SineEase : IRecordAccessor, IRecordNumberAccessor
    {
        public SineEase() { }
        public SineEase(EasingMode mode = default(EasingMode))
        {
            this.Mode = mode;
        }
        static SineEase()
        {
            // Registers only "mode" at position 0, matching the accessor switches below.
            TypeRepository.Register(typeof(global::WelneLio.Timeline.SineEase), new MergedChildTypeInfo(typeof(global::WelneLio.Timeline.SineEase), new RecordFieldInfo[] { new RecordFieldInfo(typeof(global::WelneLio.Timeline.EasingMode), "mode", 0, true), }, -882242016, static () => new global::WelneLio.Timeline.SineEase(), 11));
        }
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Mode;
                default: return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)(int)this.Mode;
                default: return default(Number);
            }
        }
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)value);
                    break;
                default: break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)(int)value);
                    break;
                default: break;
            }
        }
    }
    public partial class SineEase : ISerializable
    {
        public override void Serialize(ref Formatter f, Indexes i = default(Indexes))
        {
            base.Serialize(ref f, i);
        }
        public override void Deserialize(ref Parser p, Indexes i = default(Indexes))
        {
            base.Deserialize(ref p, i);
        }
    }
    public partial class SineEase : ISerializable
    {
        public static IActivator Activator => new SineEase.Shapes();
        public struct Shapes : SActivator<SineEase>, SRead<SineEase>, SWrite<SineEase>, IActivator
        {
            public SineEase CreateInstance(int discriminator) => new SineEase();
            object IActivator.CreateInstance(int discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref SineEase x, Indexes i = default(Indexes)) => f.WriteClass<SineEase>(ref x, i);
            public bool Read(ref Parser p, ref SineEase x, Indexes i = default(Indexes)) => p.ReadClass<SineEase, Shapes>(ref x, i);
        }
    }
    public partial class Steps : global::WelneLio.Timeline.EasingFunction
    {
        /// <summary>
        /// A count of 1 also selects the single-jump branch in Function.
        /// </summary>
        const int DefaultStepCount = 1;
        /// <summary>
        /// Backing value that Serialize and Deserialize write and read directly by ref.
        /// </summary>
        int? _StepCountInternal;
        /// <summary>
        /// A count below DefaultStepCount is refused. The getter falls back to DefaultStepCount
        /// only while StepCountInternal is null.
        /// </summary>
        public int StepCount { get { return StepCountInternal != null ? (int)StepCountInternal : DefaultStepCount; } set { if (value < DefaultStepCount) { throw new System.ArgumentOutOfRangeException(); } StepCountInternal = value; } }
        /// <summary>
        /// Goes through StepCount, so the constructor throws ArgumentOutOfRangeException for steps
        /// below 1. A literal such as new Steps(3) binds here, because an exact int match beats the
        /// (EasingMode, int?) overload.
        /// </summary>
        public Steps(int steps)
        {
            this.StepCount = steps;
        }
        protected override float Function(float t)
        {
            // A single step jumps straight to full progress once t leaves 0 (so every mode still
            // starts at 0 and ends at 1), which also keeps the division below from using
            // StepCount - 1 = 0.
            if (this.StepCount == 1) { return t > 0 ? 1f : 0f; }
            else
            {
                // Splits [0, 1] into StepCount equal bands; with StepCount 4 each band is 0.25
                // wide.
                var thresholdInterval = 1f / this.StepCount;
                // The int cast truncates toward zero and gives the band index. With 4 steps, t =
                // 0.3 gives 1, t = 0.8 gives 3, and t = 1 gives 4, one past the last band.
                var baseValue = (int)(t / thresholdInterval);
                // Spreads the band indexes over StepCount - 1 levels, so the first band outputs 0
                // and the last outputs 1. With 4 steps the levels are 0, 1/3, 2/3 and 1, and Min
                // clamps t = 1 (index 4, giving 4/3) back to 1.
                return Math.Min(1f, baseValue * (1 / (this.StepCount - 1.0f)));
            }
        }
        public override EasingFunctionType Discriminator => EasingFunctionType.Steps;
        /// <summary>
        /// Internal nullable count. The record accessors and the two-argument constructor write it
        /// directly rather than through StepCount.
        /// </summary>
        internal int? StepCountInternal { get { return _StepCountInternal; } set { _StepCountInternal = value; } }
    }
    public partial class Steps : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Leaves StepCountInternal null, so the count reads as 1 until it is set.
        /// </summary>
        public Steps() { }
        /// <summary>
        /// Assigns StepCountInternal directly, so the argument does not pass through the StepCount
        /// setter.
        /// </summary>
        public Steps(EasingMode mode = default(EasingMode), int? stepCountInternal = default(int?))
        {
            this.Mode = mode;
            this.StepCountInternal = stepCountInternal;
        }
        static Steps()
        {
            // Positions 0 ("mode") and 1 ("step_count") must match the switch cases in the
            // accessors below.
            TypeRepository.Register(typeof(global::WelneLio.Timeline.Steps), new MergedChildTypeInfo(typeof(global::WelneLio.Timeline.Steps), new RecordFieldInfo[] { new RecordFieldInfo(typeof(global::WelneLio.Timeline.EasingMode), "mode", 0, true), new RecordFieldInfo(typeof(int?), "step_count", 1, true), }, -848706225, static () => new global::WelneLio.Timeline.Steps(), 12));
        }
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Mode;
                // Returns the raw nullable, so an unset count comes back as null, not 1.
                case 1: return this.StepCountInternal;
                default: return null;
            }
        }
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)(int)this.Mode;
                // Relies on Number's conversion from int?; Mode goes through its int value.
                case 1: return (Number)this.StepCountInternal;
                default: return default(Number);
            }
        }
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)value);
                    break;
                case 1:
                    // The cast accepts null or a boxed int; a boxed long or any other numeric type
                    // throws InvalidCastException. The value goes to the backing property, not to
                    // StepCount.
                    this.StepCountInternal = ((int?)value);
                    break;
                default: break;
            }
        }
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    this.Mode = ((global::WelneLio.Timeline.EasingMode)(int)value);
                    break;
                case 1:
                    // Uses Number's conversion to int? and stores the result without going through
                    // StepCount.
                    this.StepCountInternal = ((int?)value);
                    break;
                default: break;
            }
        }
    }
    public partial class Steps : ISerializable
    {
        public override void Serialize(ref Formatter f, Indexes i = default(Indexes))
        {
            base.Serialize(ref f, i);
            // Written after the base data; Deserialize must read it back at the same position.
            f.Write(ref this._StepCountInternal, default(Indexes));
        }
        public override void Deserialize(ref Parser p, Indexes i = default(Indexes))
        {
            base.Deserialize(ref p, i);
            p.Read(ref this._StepCountInternal, default(Indexes));
        }
    }
    public partial class Steps : ISerializable
    {
        public static IActivator Activator => new Steps.Shapes();
        public struct Shapes : SActivator<Steps>, SRead<Steps>, SWrite<Steps>, IActivator
        {
            /// <summary>
            /// Returns a fresh instance with a null count, whatever the discriminator.
            /// </summary>
            public Steps CreateInstance(int discriminator) => new Steps();
            object IActivator.CreateInstance(int discriminator) => this.CreateInstance(discriminator);
            public void Write(ref Formatter f, ref Steps x, Indexes i = default(Indexes)) => f.WriteClass<Steps>(ref x, i);
            public bool Read(ref Parser p, ref Steps x, Indexes i = default(Indexes)) => p.ReadClass<Steps, Shapes>(ref x, i);
        }
    }
    public static partial class EasingFunctionTypeExtensions
    {
        /// <summary>
        /// Returns a ref to the same storage as x, viewed as an int, with no copy, so writes
        /// through it change the enum in place. This relies on EasingFunctionType being the size of
        /// an int.
        /// </summary>
        static ref int AsInt(this ref global::WelneLio.Timeline.EasingFunctionType x)
            => ref Unsafe.As<global::WelneLio.Timeline.EasingFunctionType, int>(ref x);
        /// <summary>
        /// Serializer shape for the enum itself; each value travels as its int.
        /// </summary>
        public struct Shapes : SActivator<global::WelneLio.Timeline.EasingFunctionType>, SRead<global::WelneLio.Timeline.EasingFunctionType>, SWrite<global::WelneLio.Timeline.EasingFunctionType>
        {
            /// <summary>
            /// Ignores the discriminator and returns the enum's zero value.
            /// </summary>
            public global::WelneLio.Timeline.EasingFunctionType CreateInstance(int discriminator) => default(global::WelneLio.Timeline.EasingFunctionType);
            /// <summary>
            /// Writes the numeric value, not the name, so renumbering members changes what is
            /// stored.
            /// </summary>
            public void Write(ref Formatter f, ref global::WelneLio.Timeline.EasingFunctionType x, Indexes i = default(Indexes)) => f.Write((int)x);
            public bool Read(ref Parser p, ref global::WelneLio.Timeline.EasingFunctionType x, Indexes i = default(Indexes))
            {
                // Keeps the parser's result so it can be returned after the cast.
                var result = p.Read(out int tmp);
                // The cast does no range check, so an int with no matching member still becomes an
                // EasingFunctionType. x is assigned even when result is false.
                x = (global::WelneLio.Timeline.EasingFunctionType)tmp;
                return result;
            }
        }
    }
#pragma warning restore
}
