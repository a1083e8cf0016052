/*
 * Defines two records, an action limit and an expedition action record, and each one registers its
 * field layout with TypeRepository from its static constructor and gives access to its fields by
 * index. The index in each RecordFieldInfo is the same number the Get, Set, GetNumber and
 * SetNumber switches use, so code that works from the registered layout reaches the matching
 * property. GetNumber and SetNumber cover only the int and bool fields, and the string Message is
 * reached only through Get and Set.
 */
namespace BrateVo.DotRike
{
    /// <summary>
    /// 行動制限となる条件。
    /// </summary>
    public class ActionLimitInfo
        : GeneratedCommon.Reflection.IRecordAccessor
        , GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        /// <summary>
        /// 行動できる回数。
        /// </summary>
        public int ActionCount
        { get; set; }

        /// <summary>
        /// 行動不能なときに表示するテキスト。
        /// </summary>
        public string Message
        { get; set; }
        
        /// <summary>
        /// 移動中は行動不能。
        /// </summary>
        public bool IsMoveNextFloor
        { get; set; }

        /// <summary>
        /// Every parameter is optional, so new ActionLimitInfo() gives a count of 0, a null message
        /// and false, which are the same values the registered factory passes.
        /// </summary>
        public ActionLimitInfo(
            int actionCount = 0,
            string message = null,
            bool isMoveNextFloor = default(bool)
        ) {
            this.ActionCount = actionCount;
            this.Message = message;
            this.IsMoveNextFloor = isMoveNextFloor;
        }

        #region ActionLimitInfo の型情報。

        /// <summary>
        /// This runs once, before the first instance is created or a static member is used, so the
        /// layout is registered only when the type is first touched. The fourth RecordFieldInfo
        /// argument is true for the int and bool fields that the number accessors handle and false
        /// for the string field they skip.
        /// </summary>
        static ActionLimitInfo()
        {
            GeneratedCommon.Reflection.TypeRepository.Register(
                typeof(ActionLimitInfo),
                new GeneratedCommon.Reflection.ComplexTypeInfo(
                    typeof(ActionLimitInfo),
                    new GeneratedCommon.Reflection.RecordFieldInfo[] {
                        new GeneratedCommon.Reflection.RecordFieldInfo(
                            typeof(int), "action_count", 0,
                            true
                        ),
                        new GeneratedCommon.Reflection.RecordFieldInfo(
                            typeof(string), "message", 1,
                            false
                        ),
                        new GeneratedCommon.Reflection.RecordFieldInfo(
                            typeof(bool), "is_move_next_floor", 2,
                            true
                        )
                    },
                    1512463140,
                    new System.Func<object>(
                        () => new ActionLimitInfo(
                            0, null, false)),
                    null));
        }

        #endregion
        #region ActionLimitInfo フィールドアクセサ

        /// <summary>
        /// 指定されたインデックスにあるフィールドの値を取り出す。
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            // An unknown index returns null rather than throwing, so a caller cannot tell an
            // out-of-range index from a null Message.
            switch (index)
            {
            case 0:
                return this.ActionCount;
            case 1:
                return this.Message;
            case 2:
                return this.IsMoveNextFloor;
            default:
                return null;
            }
        }
        /// <summary>
        /// 指定されたインデックスにあるフィールドの値を取り出す。
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            // Index 1 (Message) falls to the default case and gives a default Number, as does any
            // unknown index.
            switch (index)
            {
            case 0:
                return this.ActionCount;
            case 2:
                return (GeneratedCommon.Serialization.Number)this.IsMoveNextFloor;
            default:
                return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// 指定されたインデックスにあるフィールドへ値を代入する。
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            // Each cast unboxes, so a value of the wrong boxed type throws InvalidCastException,
            // and a null for index 0 or 2 throws NullReferenceException. An unknown index is
            // ignored.
            switch (index)
            {
            case 0:
                this.ActionCount = ((int)value);
                break;
            case 1:
                this.Message = ((string)value);
                break;
            case 2:
                this.IsMoveNextFloor = ((bool)value);
                break;
            }
        }

        /// <summary>
        /// 指定されたインデックスにあるフィールドへ値を代入する。
        /// </summary>
        void
            GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(
                int index,
                GeneratedCommon.Serialization.Number value)
        {
            // Index 1 cannot be set here, so a Number aimed at Message is silently dropped, as is
            // any unknown index.
            switch (index)
            {
            case 0:
                this.ActionCount = ((int)value);
                break;
            case 2:
                this.IsMoveNextFloor = ((bool)value);
                break;
            }
        }
        #endregion

    }
}
namespace BrateVo.DotRike
{
    /// <summary>
    /// An ActionRecord tagged with the Expedition discriminator. MasterId, AchievedCount and
    /// Unlocked are not declared in this class, so they are inherited.
    /// </summary>
    public class ActionRecordExpedition : ActionRecord, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public override ActionRecordType Discriminator => ActionRecordType.Expedition;

        /// <summary>
        /// The base constructor gets only default values and the three properties are assigned
        /// afterwards, so the caller's arguments are the values left on the object when
        /// construction ends.
        /// </summary>
        public ActionRecordExpedition(int masterId = 0, int achievedCount = 0, bool unlocked = false) : base(default(int), default(int), default(bool))
        {
            MasterId = masterId;
            AchievedCount = achievedCount;
            Unlocked = unlocked;
        }

        static ActionRecordExpedition()
        {
            // Registers a MergedChildTypeInfo rather than the ComplexTypeInfo used for
            // ActionLimitInfo. Here all three fields, including the bool, are flagged true, and
            // all of them have number accessors.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(ActionRecordExpedition), new GeneratedCommon.Reflection.MergedChildTypeInfo(typeof(ActionRecordExpedition), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "master_id", (int)0, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "achieved_count", (int)1, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(bool), "unlocked", (int)2, true) }, -1383995406, (System.Func<object>)(() => new ActionRecordExpedition(default(int), default(int), default(bool))), new System.Nullable<int>((int)2), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
            case 0:
                return this.MasterId;
            case 1:
                return this.AchievedCount;
            case 2:
                return this.Unlocked;
            default:
                return null;
            }
        }
        /// <summary>
        /// Unlike in ActionLimitInfo, every field here is numeric, so indexes 0 to 2 all return a
        /// value and only an unknown index gives a default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            case 0:
                return ((int)this.MasterId);
            case 1:
                return ((int)this.AchievedCount);
            case 2:
                return (GeneratedCommon.Serialization.Number)this.Unlocked;
            default:
                return default(GeneratedCommon.Serialization.Number);
            }
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
            case 0:
                this.MasterId = ((int)value);
                break;
            case 1:
                this.AchievedCount = ((int)value);
                break;
            case 2:
                this.Unlocked = ((bool)value);
                break;
            }
        }
        /// <summary>
        /// This mirrors Set for Number values, and an unknown index is ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
            case 0:
                this.MasterId = ((int)value);
                break;
            case 1:
                this.AchievedCount = ((int)value);
                break;
            case 2:
                this.Unlocked = ((bool)value);
                break;
            }
        }

    }
}
