using GeneratedCommon.Reflection;

namespace BrateVo.DotRike.Game
{
    /// <summary>
    /// The player's client options as OptionStorage stores them. The three nullable values stay
    /// null until the player first sets them.
    /// </summary>
    public class ClientConfig : IRecordAccessor
    {
        public double BgmVolume { get; set; }
        public double SeVolume { get; set; }
        public double VoiceVolume { get; set; }
        public LanguageCode LanguageCode { get; set; }
        public DashType DashType { get; set; }
        public bool IsDisallowTakeItemOnFloorInDash { get; set; }
        public bool IsShowButtonGuide { get; set; }
        public int? ScrrenSizeIndex { get; set; }
        public bool? IsFullScreen { get; set; }
        public bool? IsSwapButtons { get; set; }

        public ClientConfig(
            double bgmVolume = 0,
            double seVolume = 0,
            double voiceVolume = 0,
            LanguageCode languageCode = default,
            DashType dashType = default,
            bool isDisallowTakeItemOnFloorInDash = false,
            bool isShowButtonGuide = false,
            int? scrrenSizeIndex = null,
            bool? isFullScreen = null,
            bool? isSwapButtons = null)
        {
            BgmVolume = bgmVolume;
            SeVolume = seVolume;
            VoiceVolume = voiceVolume;
            LanguageCode = languageCode;
            DashType = dashType;
            IsDisallowTakeItemOnFloorInDash = isDisallowTakeItemOnFloorInDash;
            IsShowButtonGuide = isShowButtonGuide;
            ScrrenSizeIndex = scrrenSizeIndex;
            IsFullScreen = isFullScreen;
            IsSwapButtons = isSwapButtons;
        }

        static ClientConfig()
        {
            TypeRepository.Register(
                typeof(ClientConfig),
                new ComplexTypeInfo(
                    typeof(ClientConfig),
                    new[]
                    {
                        new RecordFieldInfo(typeof(double), "bgm_volume", 0),
                        new RecordFieldInfo(typeof(double), "se_volume", 1),
                        new RecordFieldInfo(typeof(double), "voice_volume", 2),
                        new RecordFieldInfo(typeof(LanguageCode), "language_code", 3),
                        new RecordFieldInfo(typeof(DashType), "dash_type", 4),
                        new RecordFieldInfo(typeof(bool), "is_disallow_take_item_on_floor_in_dash", 5),
                        new RecordFieldInfo(typeof(bool), "is_show_button_guide", 6),
                        new RecordFieldInfo(typeof(int?), "scrren_size_index", 7),
                        new RecordFieldInfo(typeof(bool?), "is_full_screen", 8),
                        new RecordFieldInfo(typeof(bool?), "is_swap_buttons", 9),
                    },
                    1012460915,
                    () => new ClientConfig(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return BgmVolume;
                case 1: return SeVolume;
                case 2: return VoiceVolume;
                case 3: return LanguageCode;
                case 4: return DashType;
                case 5: return IsDisallowTakeItemOnFloorInDash;
                case 6: return IsShowButtonGuide;
                case 7: return ScrrenSizeIndex;
                case 8: return IsFullScreen;
                case 9: return IsSwapButtons;
                default: return null;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: BgmVolume = (double)value; break;
                case 1: SeVolume = (double)value; break;
                case 2: VoiceVolume = (double)value; break;
                case 3: LanguageCode = (LanguageCode)value; break;
                case 4: DashType = (DashType)value; break;
                case 5: IsDisallowTakeItemOnFloorInDash = (bool)value; break;
                case 6: IsShowButtonGuide = (bool)value; break;
                case 7: ScrrenSizeIndex = (int?)value; break;
                case 8: IsFullScreen = (bool?)value; break;
                case 9: IsSwapButtons = (bool?)value; break;
            }
        }
    }
}
