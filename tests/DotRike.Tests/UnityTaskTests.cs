using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio;
using WelneLio.Support.Unity;
using WelneLio.Updatables;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	// One test's hold on the stand-in's static engine: a fresh engine whose context is current on
	// the test's thread, so continuations run inside the frames the test drives.
	// The Unity tests share the collection "Application" (Application.Current is static too).
	sealed class UnityScope : IDisposable
	{
		readonly SynchronizationContext _previous = SynchronizationContext.Current;
		readonly string _resources = Resources.RootPath, _prefs = PlayerPrefs.FilePath;

		public UnityScope()
		{
			EngineLoop.Reset();
			Resources.ClearRegistered();
			EngineLoop.InstallSynchronizationContext();
		}

		public void Dispose()
		{
			SynchronizationContext.SetSynchronizationContext(_previous);
			Resources.RootPath = _resources;
			PlayerPrefs.FilePath = _prefs;
		}

		public static void Wait(Task task)
		{
			Until(() => task.IsCompleted);
			task.GetAwaiter().GetResult();
		}

		public static T Result<T>(Task<T> task)
		{
			Wait(task);
			return task.Result;
		}

		// Runs frames (about one per millisecond of real time) until done holds.
		public static void Until(Func<bool> done, int maxFrames = 3000)
		{
			for (var i = 0; !done(); i++)
			{
				Assert.True(i < maxFrames, "timed out");
				EngineLoop.Frame();
				Thread.Sleep(1);
			}
		}
	}

	class Single : SingletonBehaviour<Single>
	{
		public int Awoken;
		protected override void AwakeInternal() => Awoken++;
	}

	class SingleUser : MonoBehaviour
	{
		public Single Found;
		void Awake() => Found = Single.Instance;
	}

	[Collection("Application")]
	public class UnityTaskTests
	{
		[Fact]
		public void CoroutineAndDelayFrameComplete()
		{
			using var _ = new UnityScope();
			var frames = new List<int>();
			IEnumerator Inner() { yield return new WaitForSeconds(0.05f); frames.Add(Time.frameCount); }
			IEnumerator Outer(Action<int> done) { yield return null; frames.Add(Time.frameCount); yield return Inner(); done(42); }
			var delay = TaskHelper.DelayFrame(2);
			var coroutine = TaskHelper.StartCoroutine<int>(Outer);
			UnityScope.Until(() => delay.IsCompleted && coroutine.IsCompleted);
			Assert.Equal(42, coroutine.Result);
			Assert.True(frames[1] - frames[0] >= 3);
			Assert.True(Time.frameCount >= 3);
		}

		[Fact]
		public void SingletonInstanceIsMadeOnceAndSurvivesSceneLoads()
		{
			using var _ = new UnityScope();
			var single = Single.Instance;
			Assert.Equal("Single Singleton", single.name);
			Assert.Equal(1, single.Awoken);
			Assert.Same(single, Single.Instance);
			Assert.Equal("DontDestroyOnLoad", single.gameObject.scene.name);
		}

		[Fact]
		public void SingletonDuplicatesDisableAndADestroyedInstanceIsReplaced()
		{
			using var _ = new UnityScope();
			var single = Single.Instance;
			var duplicate = new GameObject().AddComponent<Single>();
			Assert.False(duplicate.enabled);
			Assert.Equal(0, duplicate.Awoken);
			Object.DestroyImmediate(single.gameObject);
			Assert.Same(duplicate, Single.Instance);
			// Found by another Awake before its own, the scene's instance still keeps itself.
			var go = new GameObject();
			go.SetActive(false);
			var user = go.AddComponent<SingleUser>();
			Object.DestroyImmediate(duplicate.gameObject);
			var inScene = go.AddComponent<Single>();
			go.SetActive(true);
			Assert.Same(inScene, user.Found);
			Assert.True(inScene.enabled);
			Assert.Equal(1, inScene.Awoken);
		}

		[Fact]
		public void TaskHelperDelaysRunsWaitsAndPosts()
		{
			using var _ = new UnityScope();
			var log = new List<string>();
			var flag = false;
			var delay = TaskHelper.Delay(100);
			var run = TaskHelper.Run(new FrameCounter(2));
			var wait = TaskHelper.WaitUntil(_ => flag, null, default).AsTask();
			TaskHelper.Post(() => log.Add("post"));
			var next = TaskHelper.OnNextFrame(() => log.Add("next"));
			Assert.Empty(log);
			EngineLoop.Frame();
			Assert.Equal(new[] { "post" }, log);
			UnityScope.Until(() => run.IsCompleted && next.IsCompleted);
			Assert.Equal(new[] { "post", "next" }, log);
			Assert.False(wait.IsCompleted);
			flag = true;
			UnityScope.Until(() => wait.IsCompleted && delay.IsCompleted);
			Assert.True(Time.time >= 0.1f);
		}

		[Fact]
		public void DestructionEndsCoroutinesAndDelays()
		{
			using var _ = new UnityScope();
			IEnumerator Forever() { while (true) yield return null; }
			var checkObject = new GameObject();
			var behaviour = new GameObject().AddComponent<SingleUser>();
			var byCheck = TaskHelper.StartCoroutine(Forever(), checkObject);
			var byOwner = behaviour.StartTask(Forever());
			var delay = TaskHelper.Delay(10f, behaviour);
			EngineLoop.Frame();
			Object.Destroy(checkObject);
			Object.Destroy(behaviour.gameObject);
			UnityScope.Until(() => byCheck.IsCompleted && byOwner.IsCompleted && delay.IsCompleted);
			Assert.True(byCheck.IsCanceled);
			Assert.True(byOwner.IsCompletedSuccessfully);
			Assert.True(delay.IsCanceled);
		}

		[Fact]
		public void TaskHelperAwaitsOperationsAndSources()
		{
			using var _ = new UnityScope();
			var op = Resources.UnloadUnusedAssets().ToTask();
			var source = new GameObject().AddComponent<AudioSource>();
			source.clip = AudioClip.Create("se", 0.1f);
			source.Play();
			var played = source.ToTask();
			var file = System.IO.Path.GetTempFileName();
			System.IO.File.WriteAllText(file, "www");
			var www = new WWW(file);
			var disposed = false;
			var loaded = System.Reactive.Disposables.Disposable.Create(() => disposed = true).DisposeOn(www.ToTask());
			UnityScope.Until(() => op.IsCompleted && played.IsCompleted && loaded.IsCompleted);
			Assert.True(op.Result.isDone);
			Assert.False(source.isPlaying);
			Assert.Equal("www", www.text);
			Assert.True(disposed);
		}

		[Fact]
		public void TaskHelperErrorPaths()
		{
			using var _ = new UnityScope();
			IEnumerator Throws() { yield return null; throw new FormatException(); }
			var faulted = TaskHelper.StartCoroutine(Throws());
			var canceled = TaskHelper.Delay(100, new CancellationToken(true));
			var noBehaviour = TaskHelper.Delay(1f, null);
			var inactive = new GameObject();
			inactive.SetActive(false);
			var atOnce = TaskHelper.Delay(1f, inactive.AddComponent<SingleUser>());
			UnityScope.Until(() => faulted.IsCompleted && canceled.IsCompleted);
			Assert.IsType<FormatException>(faulted.Exception.InnerException);
			Assert.True(canceled.IsCanceled);
			Assert.True(noBehaviour.IsCanceled);
			Assert.True(atOnce.IsCompletedSuccessfully);
		}

		[Fact]
		public void WaitInstructionsAndThrottleOnSameFrame()
		{
			using var _ = new UnityScope();
			var frames = new List<int>();
			var destroyed = new GameObject();
			IEnumerator Waits()
			{
				yield return new WaitFrame(3);
				frames.Add(Time.frameCount);
				yield return new WaitSeconds(0.1f);
				yield return new WaitSecondsRealtime(0.1f);
				frames.Add(Time.frameCount);
				yield return new WaitSeconds(100f, destroyed);
			}
			var done = TaskHelper.StartCoroutine(Waits());
			var subject = new Subject<int>();
			var seen = new List<int>();
			subject.ThrottleOnSameFrame().Subscribe(seen.Add);
			subject.OnNext(1);
			subject.OnNext(2);
			UnityScope.Until(() => frames.Count == 2);
			subject.OnNext(3);
			Assert.Equal(new[] { 1, 3 }, seen);
			Assert.True(frames[1] - frames[0] >= 12);
			Object.Destroy(destroyed);
			UnityScope.Until(() => done.IsCompleted);
		}

		[Fact]
		public void CanvasGroupFadesAndShows()
		{
			using var _ = new UnityScope();
			var group = new GameObject().AddComponent<CanvasGroup>();
			var fade = group.FadeAsync(0.25f, 0.05f);
			UnityScope.Until(() => fade.IsCompleted);
			Assert.Equal(0.25f, group.alpha);
			group.SetVisible(false);
			Assert.Equal(0f, group.alpha);
			Assert.False(group.blocksRaycasts);
			Assert.True(group.FadeAsync(1f, 0f).IsCompletedSuccessfully);
			Assert.Equal(1f, group.alpha);
			Object.DestroyImmediate(group.gameObject);
			Assert.IsType<TaskCanceledException>(group.FadeAsync(0f, 1f).Exception.InnerException);
		}

		[Fact]
		public void AnimationPlaysToItsEndAndACancelLeavesThePlayedClipsEndPose()
		{
			using var _ = new UnityScope();
			var anim = new GameObject().AddComponent<Animation>();
			anim.clip = new AnimationClip { name = "open", length = 0.1f };
			anim.AddClip(new AnimationClip { name = "close", length = 1f }, "close");
			var open = anim.PlayAsync();
			UnityScope.Until(() => open.IsCompleted);
			Assert.False(anim.isPlaying);
			var backwards = anim.PlayAsync(false);
			Assert.True(anim["open"].speed < 0);
			UnityScope.Until(() => backwards.IsCompleted);
			var cts = new CancellationTokenSource();
			var close = anim.PlayAsync("close", cts.Token);
			EngineLoop.Frame();
			cts.Cancel();
			UnityScope.Until(() => close.IsCompleted);
			Assert.Equal(1f, anim.sampledPose["close"]);
			Assert.False(anim.isPlaying);
		}
	}
}
