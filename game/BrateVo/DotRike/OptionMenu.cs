/*
 * Models option menu entries as record types under an abstract base, each child identified by the
 * OptionMenuType value returned from Discriminator. New turns a discriminator into a fresh
 * instance of the matching child. Each class's static constructor registers it with
 * TypeRepository: the base as a merged base listing its child types, and each child with its own
 * field table and factory. Among the subclasses in this file only OptionMenuHowToPlay carries
 * data, an Items array at index 0. The others have no fields, so their accessors return null or
 * default(Number) and ignore writes.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Abstract, so instances come from New or from a child's constructor. Each child lists the
    /// accessor interfaces again and so re-implements them. That makes interface calls on a child
    /// instance reach the child's methods rather than the base's.
    /// </summary>
    public abstract class OptionMenu : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// A child that did not override this would report default(OptionMenuType); every child in
        /// this file overrides it with its own member.
        /// </summary>
        public virtual OptionMenuType Discriminator => default(OptionMenuType);

        /// <summary>
        /// Keyed on the discriminator: for example, New(OptionMenuType.Credit) returns a new
        /// OptionMenuCredit, whose Discriminator is Credit again. A value with no case, such as an
        /// undefined number cast to OptionMenuType, does not throw. It falls through to a new
        /// OptionMenuSoundSetting, so the result cannot be told apart from a real SoundSetting
        /// request.
        /// </summary>
        public static OptionMenu New(OptionMenuType disc)
        {
            switch (disc)
            {
                case OptionMenuType.SoundSetting:
                    return new OptionMenuSoundSetting();

                case OptionMenuType.Support:
                    return new OptionMenuSupport();

                case OptionMenuType.Credit:
                    return new OptionMenuCredit();

                case OptionMenuType.Opening:
                    return new OptionMenuOpening();

                case OptionMenuType.Ending:
                    return new OptionMenuEnding();

                case OptionMenuType.SelectLanguage:
                    return new OptionMenuSelectLanguage();

                case OptionMenuType.HowToPlay:
                    return new OptionMenuHowToPlay();

                case OptionMenuType.License:
                    return new OptionMenuLicense();

                case OptionMenuType.Cloud:
                    return new OptionMenuCloud();
            }

            return new OptionMenuSoundSetting();
        }

        /// <summary>
        /// Registers the base with an empty field list, its integer and the nine child types.
        /// Naming the children with typeof does not run their static constructors, so each child
        /// registers itself only when that class is first used.
        /// </summary>
        static OptionMenu()
        {
            var myType = typeof(OptionMenu);
            var docTypes = new System.Type[]
            {
                typeof(OptionMenuSoundSetting),
                typeof(OptionMenuSupport),
                typeof(OptionMenuCredit),
                typeof(OptionMenuOpening),
                typeof(OptionMenuEnding),
                typeof(OptionMenuSelectLanguage),
                typeof(OptionMenuHowToPlay),
                typeof(OptionMenuLicense),
                typeof(OptionMenuCloud)
            };
            var mergedInfo = new MergedBaseTypeInfo(myType, new RecordFieldInfo[] { }, -561214916, docTypes, getAccessor: null);

            TypeRepository.Register(myType, mergedInfo);
        }

        /// <summary>
        /// The base has no fields, so every index returns null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
            }

            return null;
        }

        /// <summary>
        /// Always default(Number), as the base declares no numeric fields.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }

            return default(Number);
        }

        /// <summary>
        /// Writes are ignored for every index because there is no field to store into.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }

    public class OptionMenuCloud : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Pairs this class with OptionMenuType.Cloud, the same member New maps to OptionMenuCloud,
        /// so the discriminator round-trips.
        /// </summary>
        public override OptionMenuType Discriminator => OptionMenuType.Cloud;

        static OptionMenuCloud()
        {
            // Registers an empty field table, a factory that builds a new OptionMenuCloud, and two
            // integers passed through unchanged. The last integer differs for every child
            // registered in this file.
            var info = new MergedChildTypeInfo(typeof(OptionMenuCloud), new RecordFieldInfo[] { }, -105919743, delegate { return new OptionMenuCloud(); }, 15);

            TypeRepository.Register(typeof(OptionMenuCloud), info);
        }

        /// <summary>
        /// With no fields, Get returns null and GetNumber returns default(Number) for any index,
        /// and both setters do nothing.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
            }

            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }

            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }

    public class OptionMenuCredit : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override OptionMenuType Discriminator => OptionMenuType.Credit;

        static OptionMenuCredit()
        {
            // Same registration shape as OptionMenuCloud, with its own factory and integers and no
            // fields.
            var info = new MergedChildTypeInfo(typeof(OptionMenuCredit), new RecordFieldInfo[] { }, 765931453, delegate { return new OptionMenuCredit(); }, 6);

            TypeRepository.Register(typeof(OptionMenuCredit), info);
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
            }

            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }

            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }

    public class OptionMenuEnding : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override OptionMenuType Discriminator => OptionMenuType.Ending;

        static OptionMenuEnding()
        {
            // Same registration shape as OptionMenuCloud, with its own factory and integers and no
            // fields.
            var info = new MergedChildTypeInfo(typeof(OptionMenuEnding), new RecordFieldInfo[] { }, 1463039559, delegate { return new OptionMenuEnding(); }, 8);

            TypeRepository.Register(typeof(OptionMenuEnding), info);
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
            }

            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }

            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }

    /// <summary>
    /// The one child in this file with a field: Items, stored at record index 0.
    /// </summary>
    public class OptionMenuHowToPlay : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override OptionMenuType Discriminator => OptionMenuType.HowToPlay;
        /// <summary>
        /// May be null; the registered factory creates the instance with Items null and relies on
        /// Set(0, ...) to fill it.
        /// </summary>
        public DocumentItem[] Items { get; set; }

        /// <summary>
        /// The optional items argument defaults to null, and the array reference is stored as
        /// given.
        /// </summary>
        public OptionMenuHowToPlay(
            DocumentItem[] items = null)
        {
            Items = items;
        }

        static OptionMenuHowToPlay()
        {
            // Index 0 in this table is what Get and Set switch on below, and the declared field
            // type is DocumentItem[]. Keep the table and both switches in step when adding fields.
            TypeRepository.Register(typeof(OptionMenuHowToPlay), new MergedChildTypeInfo(typeof(OptionMenuHowToPlay),
                new RecordFieldInfo[]
                {
                    new RecordFieldInfo(typeof(DocumentItem[]), "items", 0),
                }, -1456556715, delegate { return new OptionMenuHowToPlay(); }, 13)
            );
        }

        /// <summary>
        /// Get(0) returns Items, and any other index returns null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Items;
                default: return default(object);
            }
        }

        /// <summary>
        /// Items is not numeric, so every index gives default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                default: return default(Number);
            }
        }

        /// <summary>
        /// Set(0, value) accepts null or a DocumentItem[]. Any other type makes the cast throw
        /// InvalidCastException, and Items stays unchanged. Other indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Items = (DocumentItem[])value; break;
            }
        }

        /// <summary>
        /// No numeric fields, so there is nothing to set.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }

    public class OptionMenuLicense : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override OptionMenuType Discriminator => OptionMenuType.License;

        static OptionMenuLicense()
        {
            // Same registration shape as OptionMenuCloud, with its own factory and integers and no
            // fields.
            var info = new MergedChildTypeInfo(typeof(OptionMenuLicense), new RecordFieldInfo[] { }, -150054457, delegate { return new OptionMenuLicense(); }, 14);

            TypeRepository.Register(typeof(OptionMenuLicense), info);
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
            }

            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }

            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }

    public class OptionMenuOpening : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override OptionMenuType Discriminator => OptionMenuType.Opening;

        static OptionMenuOpening()
        {
            // Same registration shape as OptionMenuCloud, with its own factory and integers and no
            // fields.
            var info = new MergedChildTypeInfo(typeof(OptionMenuOpening), new RecordFieldInfo[] { }, 479108816, delegate { return new OptionMenuOpening(); }, 7);

            TypeRepository.Register(typeof(OptionMenuOpening), info);
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
            }

            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }

            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }

    public class OptionMenuSelectLanguage : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override OptionMenuType Discriminator => OptionMenuType.SelectLanguage;

        static OptionMenuSelectLanguage()
        {
            // Same registration shape as OptionMenuCloud, with its own factory and integers and no
            // fields.
            var info = new MergedChildTypeInfo(typeof(OptionMenuSelectLanguage), new RecordFieldInfo[] { }, 1010307234, delegate { return new OptionMenuSelectLanguage(); }, 9);

            TypeRepository.Register(typeof(OptionMenuSelectLanguage), info);
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
            }

            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }

            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }

    /// <summary>
    /// Besides matching OptionMenuType.SoundSetting, this is the type New returns for any
    /// discriminator without a case.
    /// </summary>
    public class OptionMenuSoundSetting : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override OptionMenuType Discriminator => OptionMenuType.SoundSetting;

        static OptionMenuSoundSetting()
        {
            // Registers an empty field table and a factory for this class, so a record read back
            // as this type never carries data.
            var info = new MergedChildTypeInfo(typeof(OptionMenuSoundSetting), new RecordFieldInfo[] { }, -625837727, delegate { return new OptionMenuSoundSetting(); }, 2);

            TypeRepository.Register(typeof(OptionMenuSoundSetting), info);
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
            }

            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }

            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }
}
