using System;
using System.Threading.Tasks;
using WelneLio.Audio;

namespace DotRike.Tests
{
	// The smallest engine that reaches AudioSequencer: data arrives when the test lets it; its channels play until stopped.
	internal class TestAudioEngine : AudioEngine
	{
		public TaskCompletionSource<AudioData> Load = new();
		protected override AudioSequencer GetSequencer(IPlayList playList) => new Sequencer(this, playList);
		protected override AudioChannel GetBlankChannel(AudioCategory category) => new Channel(this, category);
		class Sequencer(TestAudioEngine e, IPlayList p) : AudioSequencer(e, p) { protected override Task<AudioData> LoadData(ITrack t) => e.Load.Task; }
		class Channel(AudioEngine e, AudioCategory c) : AudioChannel(e, c) { public override void SetTime(float s) { } public override float GetTime() => 0; }
	}

	internal class TestAudioData(ITrack t) : AudioData(t)
	{
		public override TimeSpan Length => TimeSpan.Zero;
		public override int Channels => 1;
		public override int Samples => 0;
	}
}
