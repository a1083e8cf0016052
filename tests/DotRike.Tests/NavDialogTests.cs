using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelneLio.UI.Controls;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	[Collection("Application")]
	public class NavDialogTests
	{
		// The CommonDialog prefab under "Dialogs/": a background CanvasGroup, title, text and the
		// buttons No, Yes, Close, each with a label.
		internal static void CommonDialogPrefab()
		{
			var go = NavHost.Prefab("Dialogs/CommonDialog", "CommonDialog", typeof(CanvasGroup), typeof(CommonDialog));
			Text Label(Transform parent, string name) => NavHost.Child(parent, name, typeof(Text)).GetComponent<Text>();
			CommonView Button(string name) { var b = NavHost.Child(go.transform, name, typeof(CommonTangibleView)); Label(b.transform, "Label"); return b.GetComponent<CommonView>(); }
			var dialog = go.GetComponent<CommonDialog>();
			Ui.Set(dialog, "_titleText", Label(go.transform, "Title"));
			Ui.Set(dialog, "_descriptionText", Label(go.transform, "Description"));
			Ui.Set(dialog, "_buttons", new List<CommonView> { Button("No"), Button("Yes"), Button("Close") });
		}

		// Shows a dialog and waits until it is loaded.
		static (Task<bool>, CommonDialog) Show(DialogGroup group, Func<DialogGroup, Task<bool>> show)
		{
			DialogBase d = null;
			using (group.DialogLoaded.Subscribe(x => d = x.Dialog))
			{
				var t = show(group);
				UnityScope.Until(() => d != null);
				return (t, (CommonDialog)d);
			}
		}

		static void Tap(CommonDialog d, string button)
		{
			var b = d.transform.Find(button).GetComponent<CommonTangibleView>();
			var e = new PointerEventData(null) { button = PointerEventData.InputButton.Left };
			b.OnPointerDown(e);
			b.OnPointerUp(e);
		}

		static string Buttons(CommonDialog d) => string.Join(",", new[] { "No", "Yes", "Close" }.Where(x => d.transform.Find(x).gameObject.activeSelf));

		static DialogGroup Group(DialogManager manager) => manager.Create(new GameObject("Main"), new GameObject("Page"), CancellationToken.None, 0);

		[Fact]
		public void ACommonDialogIsAnsweredOkAndCancel()
		{
			using var _ = new UnityScope();
			CommonDialogPrefab();
			var manager = new DialogManager(null);
			var group = Group(manager);

			var (ok, d) = Show(group, g => g.ShowAsync("Title", "Save?", CommonDialogMode.OkCancel));
			Assert.Equal(("Title", "Save?", "No,Yes"), (d.transform.Find("Title").GetComponent<Text>().text, d.transform.Find("Description").GetComponent<Text>().text, Buttons(d)));
			Assert.True(manager.IsShowing);
			Tap(d, "Yes");
			Assert.True(UnityScope.Result(ok));

			(var cancel, d) = Show(group, g => g.ShowAsync("Save?", CommonDialogMode.OkCancel, buttonLabels: new[] { "Later", "Now" }));
			Assert.Equal("Later", d.transform.Find("No/Label").GetComponent<Text>().text);
			Tap(d, "No");
			Assert.False(UnityScope.Result(cancel));

			// A model with no dialog of its own gets the common dialog, showing it with the close button only.
			(var plain, d) = Show(group, g => g.ShowAsync<bool>(42));
			Assert.Equal(("Int32", "42", "Close"), (d.transform.Find("Title").GetComponent<Text>().text, d.transform.Find("Description").GetComponent<Text>().text, Buttons(d)));
			Tap(d, "Close");
			Assert.False(UnityScope.Result(plain));
			UnityScope.Until(() => !manager.IsShowing);
		}

		[Fact]
		public void ACachedDialogIsReusedWithItsButtonsResetAndClosedByBack()
		{
			using var _ = new UnityScope();
			CommonDialogPrefab();
			var back = new Subject<Null>();
			var group = Group(new CachedDialogManager(back,
				(name, ct) => Task.FromResult(Resources.Load<GameObject>("Dialogs/" + name)?.GetComponent<DialogBase>()), new GameObject("Cache").transform));
			var (yes, first) = Show(group, g => g.ShowAsync("Title", "Save?", CommonDialogMode.OkCancel));
			Tap(first, "Yes");
			Assert.True(UnityScope.Result(yes));

			var (closable, d) = Show(group, g => g.ShowAsync("Title", "Hello"));
			Assert.Same(first, d);
			Assert.Equal("Close", Buttons(d));
			back.OnNext(null);
			Assert.False(UnityScope.Result(closable));

			(var fixedDialog, d) = Show(group, g => g.ShowAsync("Title", "Wait", DialogCreationOptions.PageModalWithCanNotClose));
			back.OnNext(null);
			EngineLoop.RunFrames(20);
			Assert.False(fixedDialog.IsCompleted);
			Tap(d, "Close");
			Assert.False(UnityScope.Result(fixedDialog));

			// A model whose prefab the cache cannot load falls back to the common dialog.
			(var plain, d) = Show(group, g => g.ShowAsync<bool>(42));
			Assert.Equal("Close", Buttons(d));
			Tap(d, "Close");
			Assert.False(UnityScope.Result(plain));
		}
	}
}
