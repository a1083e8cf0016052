using System;
using System.Collections.Generic;
using System.Linq;
using Application = GeneratedCommon.ApplicationModel.Application;
using UnityEngine;
using WelneLio.Audio;
using WelneLio.Audio.Unity;
using WelneLio.Loader;
using WelneLio.Resource.Unity;
using Xunit;

namespace DotRike.Tests
{
	[Collection("Application")]
	public class UnityAudioTests
	{
		// Tracks are clips the Resources stand-in holds under "Sounds/".
		static (AudioPlayer player, UnityAudioEngine engine) Player()
		{
			Resources.Register("Sounds/bgm", AudioClip.Create("bgm", 60f));
			Resources.Register("Sounds/jingle", AudioClip.Create("jingle", 0.2f));
			var engine = new UnityAudioEngine(new UnityResourcesResourceProvider { RootPath = "Sounds" }, new GameObject("Audio"));
			return (new AudioPlayer(engine), engine);
		}

		static PlayList List(string name, params Track[] tracks)
		{
			var list = new PlayList(AudioCategories.Bgm) { Name = name };
			foreach (var t in tracks) list.Tracks.Add(t);
			return list;
		}

		static AudioSource Source(AudioSequencer seq) => ((UnityAudioChannel)seq.Channel).AudioSource;

		[Fact]
		public void PlayListIsPlayedThenFadedOut()
		{
			using var _ = new UnityScope();
			var (player, engine) = Player();
			var seq = player.Play(List("main", new Track("bgm", 0.5f)), EnsembleMode.None);
			var source = Source(seq);
			UnityScope.Until(() => source.isPlaying);
			Assert.Equal("bgm", source.clip.name);
			Assert.Equal(0.5f, source.volume);
			engine.Volume = 0.5f;
			Assert.Equal(0.25f, source.volume);
			var se = new PlayList(AudioCategories.SoundEffect) { Name = "se" };
			se.Tracks.Add(new Track("bgm"));
			var effect = player.Play(se, EnsembleMode.None);
			var fade = player.FadeOut(AudioCategories.Bgm, TimeSpan.FromMilliseconds(60));
			UnityScope.Until(() => fade.IsCompleted && seq.Task.IsCompleted);
			Assert.False(source.isPlaying);
			Assert.Equal(0f, source.volume);
			Assert.False(seq.IsPlaying);
			Assert.True(effect.IsPlaying); // another category plays on until FadeOutAll
			var all = player.FadeOutAll(TimeSpan.FromMilliseconds(60));
			UnityScope.Until(() => all.IsCompleted && effect.Task.IsCompleted);
			Assert.Empty(player.AudioSequencers);
			var again = player.Play(List("again", new Track("bgm")), EnsembleMode.None);
			var channel = again.Channel;
			UnityScope.Until(() => Source(again).isPlaying);
			var cut = player.FadeOut(AudioCategories.Bgm, TimeSpan.Zero);
			UnityScope.Until(() => cut.IsCompleted && again.Task.IsCompleted);
			Assert.False(channel.IsFadingOut);
		}

		[Fact]
		public void StopReplaceAndLoopCount()
		{
			using var _ = new UnityScope();
			var (player, _) = Player();
			var first = player.Play(List("a", new Track("bgm")), EnsembleMode.None);
			var firstSource = Source(first);
			UnityScope.Until(() => firstSource.isPlaying);
			var second = player.Play(List("b", new Track("bgm")), EnsembleMode.ReplaceInCategory);
			var secondSource = Source(second);
			UnityScope.Until(() => first.Task.IsCompleted && secondSource.isPlaying);
			Assert.Same(firstSource, secondSource);
			player.Stop(AudioCategories.Bgm);
			UnityScope.Until(() => second.Task.IsCompleted);
			Assert.False(secondSource.isPlaying);
			// Two plays of a 0.2 s clip, then the next track.
			var looped = player.Play(List("c", new Track("jingle", 1f, TimeSpan.Zero, new LoopCount(2)), new Track("bgm")), EnsembleMode.None);
			var start = Time.time;
			var source = Source(looped);
			UnityScope.Until(() => source.clip?.name == "bgm");
			Assert.InRange(Time.time - start, 0.4f, 0.5f);
			player.StopAll();
			UnityScope.Until(() => looped.Task.IsCompleted);
			Assert.Empty(player.AudioSequencers);
		}

		[Fact]
		public void AMissingTrackFailsThePlayAndIsReported()
		{
			using var _ = new UnityScope();
			var reported = new List<Exception>();
			Application.Current = new Application(null, reported.Add);
			var (player, _) = Player();
			var seq = player.Play(List("x", new Track("none")), EnsembleMode.None);
			UnityScope.Until(() => seq.Task.IsCompleted && reported.Count > 0);
			Assert.IsType<ResourceLoaderException>(seq.Task.Exception.InnerException);
			Assert.Equal("none", ((ResourceLoaderException)reported.Single().InnerException).Url);
		}
	}
}
