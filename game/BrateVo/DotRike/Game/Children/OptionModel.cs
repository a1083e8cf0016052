using System;
using System.Reactive.Subjects;
using System.Collections.Generic;
using UnityEngine;
using GeneratedCommon;
using WelneLio;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// Player-side client settings and option menu list; settings load lazily from local storage on
	/// first access and are written back only when SaveClientConfig is called.
	/// </summary>
	public class OptionModel : ChildModelBase
	{
		#region 依存プロパティ

		private MasterRepository Masters => Parent.Masters;

		#endregion

		#region ゲッタ

		public IEnumerable<OptionMenu> GetOptionMenuItems()
		{
			foreach (var x in Masters.OptionMenuSettingMaster.Items)
			{
				//ダンジョンガイドが解放されていなければスルー
				if (x.Discriminator == OptionMenuType.DungeonGuide)
				{
					// The dungeon guide entry is hidden until the dungeon opening has been read;
					// every other menu entry is always listed.
					if (!Parent.DungeonModel.IsOpeningRead) continue;
				}
				yield return x;
			}
		}
		#endregion

		#region クライアント設定
		private ClientConfig _config;
		private ClientConfig Config
		{
			get
			{
				// First read of any setting, or of the language or button guide stream, triggers
				// the load, so the load's notices fire from inside a getter or setter.
				if (_config == null) LoadClientConfig();
				return _config;
			}
		}

		/// <summary>音量変更</summary>
		public IObservable<ClientConfig> VolumeChanged => _volumeChanged;
		private Subject<ClientConfig> _volumeChanged = new Subject<ClientConfig>();
		/// <summary>BGM音量</summary>
		public float BgmVolume
		{
			// Stored as double and exposed as float, so the value returned can lose precision
			// against the one stored.
			get => (float)Config.BgmVolume;
			set
			{
				Config.BgmVolume = (double)value;
				_volumeChanged.OnNext(Config);
			}
		}
		/// <summary>SE音量</summary>
		public float SeVolume
		{
			get => (float)Config.SeVolume;
			set
			{
				Config.SeVolume = (double)value;
				_volumeChanged.OnNext(Config);
			}
		}
		/// <summary>ボイス音量</summary>
		public float VoiceVolume
		{
			get => (float)Config.VoiceVolume;
			set
			{
				Config.VoiceVolume = (double)value;
				_volumeChanged.OnNext(Config);
			}
		}
		/// <summary>言語変更</summary>
		public IObservable<LanguageCode> LanguageCodeChanged
		{
			get
			{
				if (_config == null) LoadClientConfig();
				return _languageCodeChanged;
			}
		}
		/// <summary>
		/// BehaviorSubject replays the latest language to new subscribers; the load replaces the
		/// initial Japanese with the stored language.
		/// </summary>
		private BehaviorSubject<LanguageCode> _languageCodeChanged = new BehaviorSubject<LanguageCode>(LanguageCode.Ja);
		/// <summary>言語</summary>
		public LanguageCode LanguageCode
		{
			get => Config.LanguageCode;
			set
			{
				Config.LanguageCode = value;
				_languageCodeChanged.OnNext(value);
			}
		}
		public string GetLanguageDisplayName(LanguageCode languageCode)
		{
			return Masters.GetLanguage(languageCode).Name;
		}

		/// <summary>ダッシュ設定</summary>
		public DashType DashType
		{
			get => Config.DashType;
			set => Config.DashType = value;
		}

		/// <summary>ダッシュ中に床落ちアイテムを取れないようにするか</summary>
		public bool IsDisallowTakeItemOnFloorInDash
		{
			get => Config.IsDisallowTakeItemOnFloorInDash;
			set => Config.IsDisallowTakeItemOnFloorInDash = value;
		}

		/// <summary>ボタンガイドを表示するか</summary>
		public IObservable<bool> ShowButtonGuideChanged
		{
			get
			{
				if (_config == null) LoadClientConfig();
				return _showButtonGuideChanged;
			}
		}
		/// <summary>
		/// Replays the latest setting to new subscribers; the load replaces the initial false with
		/// the stored setting.
		/// </summary>
		private BehaviorSubject<bool> _showButtonGuideChanged = new BehaviorSubject<bool>(false);
		/// <summary>ボタンガイドを表示するか</summary>
		public bool IsShowButtonGuide
		{
			get => Config.IsShowButtonGuide;
			set
			{
				Config.IsShowButtonGuide = value;
				_showButtonGuideChanged.OnNext(value);
			}
		}

		/// <summary>画面サイズ</summary>
		public IObservable<int> ScrrenSizeIndexChanged => _scrrenSizeIndexChanged;
		private Subject<int> _scrrenSizeIndexChanged = new Subject<int>();
		/// <summary>画面サイズ</summary>
		public bool ScrrenSizeIndexHasValue => Config.ScrrenSizeIndex.HasValue;
		/// <summary>画面サイズ</summary>
		public int ScrrenSizeIndex
		{
			// An unset screen size reads as 0; check ScrrenSizeIndexHasValue to tell "unset" from
			// index 0.
			get => Config.ScrrenSizeIndex.GetValueOrDefault();
			set
			{
				Config.ScrrenSizeIndex = value;
				_scrrenSizeIndexChanged.OnNext(value);
			}
		}

		/// <summary>フルスクリーンか</summary>
		public IObservable<bool> FullScreenChanged => _fullScreenChanged;
		private Subject<bool> _fullScreenChanged = new Subject<bool>();
		/// <summary>フルスクリーンか</summary>
		public bool IsFullScreenHasValue => Config.IsFullScreen.HasValue;
		/// <summary>フルスクリーンか</summary>
		public bool IsFullScreen
		{
			// An unset value reads as false; IsFullScreenHasValue separates "unset" from windowed.
			get => Config.IsFullScreen.GetValueOrDefault();
			set
			{
				Config.IsFullScreen = value;
				_fullScreenChanged.OnNext(value);
			}
		}

		/// <summary>十字キー入替</summary>
		public IObservable<bool> SwapButtonsChanged => _swapButtonsChanged;
		private Subject<bool> _swapButtonsChanged = new Subject<bool>();
		/// <summary>十字キー入替</summary>
		public bool IsSwapButtons
		{
			get => Config.IsSwapButtons.GetValueOrDefault();
			set
			{
				Config.IsSwapButtons = value;
				_swapButtonsChanged.OnNext(value);
			}
		}

		#endregion

		private OptionStorage OptionStorage
		{
			get
			{
				if (_optionStorage == null) _optionStorage = new OptionStorage(Parent.UncachedStorage, Parent.Serializer);
				return _optionStorage;
			}
		}
		private OptionStorage _optionStorage;

		// コンフィグ読み込み
		private void LoadClientConfig()
		{
			var config = OptionStorage.Load();
			// With no stored config the defaults are used, and the defaults are not saved until
			// SaveClientConfig runs.
			_config = config != null ? config : DefaultClientConfig;
			// Volume, language and button guide listeners get the loaded values so they match the
			// config as soon as it is read.
			_volumeChanged.OnNext(_config);
			_languageCodeChanged.OnNext(_config.LanguageCode);
			_showButtonGuideChanged.OnNext(_config.IsShowButtonGuide);
		}

		// 初期値用
		private ClientConfig DefaultClientConfig => new ClientConfig(
		1d,							// BGM音量
		1d,							// SE音量
		1d,							// ボイス音量
		LanguageCode.Ja,      // 言語
		DashType.Normal,      // ダッシュ設定
		false,                      // ダッシュ中に床落ちアイテムを取れないようにしない
		true,                       // ボタンガイドを表示する
		null,
		null,
		null);


		// コンフィグ保存
		public void SaveClientConfig()
		{
			// Reading Config first loads the stored settings when none was read yet, so they are
			// saved back rather than null.
			OptionStorage.Save(Config);
		}

		// 全消去
		public void Delete()
		{
			// Only the stored file is removed; the config already held in memory stays in use
			// until the model is rebuilt.
			OptionStorage.Delete();
		}
	}
}
