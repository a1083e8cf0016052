/*
 * Tracks the dialogs of every DialogGroup it creates by order, in order to find the frontmost one
 * and close it on an external signal. Create builds a group, subscribes to its DialogShowing and
 * DialogClosing to keep _dialogs in step, and ties the group's registration to the page token.
 * CurrentDialog is the shown dialog with the highest order; CanCloseExternally, IsActive and the
 * close loop all read it. The constructor starts that loop only when a stream is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Tasks;
using WelneLio.Resource;
using SystemAsync;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    /// <summary>
    /// <see cref="DialogGroup"/>の優先順序を管理するクラス。
    /// </summary>
    public class DialogManager
    {
        private IResourceProvider _resourceProvider;

        /// <summary>
        /// OrderBy is stable, so among equal orders the most recently shown dialog is last. With no
        /// dialogs, LastOrDefault yields a default struct whose Dialog is null.
        /// </summary>
        private DialogBase CurrentDialog
            => _dialogs.OrderBy(x => x.Order)
                       .LastOrDefault()
                       .Dialog;

        /// <summary>
        /// ダイアログが表示されているなら<see cref="DialogBase.CanCloseExternally"/>、違うならtrue。
        /// 最前面のダイアログが<see cref="DialogBase.CanCloseExternally"/>がfalseだった場合、クローズを行わない。
        /// </summary>
        public bool CanCloseExternally => CurrentDialog?.CanCloseExternally ?? true;

        /// <summary>
        /// Checks both lists because a dialog leaves _dialogs on Closing, while its group tracks it
        /// until teardown.
        /// </summary>
        public bool IsShowing => _dialogs.Count > 0 || _groups.Any(x => x.Group.ShownDialogs.Any());

        public bool IsActive(DialogBase dialogBase) => dialogBase == CurrentDialog;

        private List<OrderedDialogGroup> _groups = new List<OrderedDialogGroup>();
        private List<OrderedDialog> _dialogs = new List<OrderedDialog>();

        /// <summary>
        /// すべてのダイアグループ、ダイアログで共有の「戻る」ボタン実装になります。
        /// </summary>
        /// <param name="provider">起き換えるリソースプロバイダ、Noneならデフォルト</param>
        public DialogManager(IObservable<Null> externallyClosed, IResourceProvider provider = null)
        {
            if (externallyClosed != null)
                CloseLoop(externallyClosed).FireAndForget();

            _resourceProvider = provider;
        }

        #region Create Group

        /// <summary>
        /// order ranks this group's dialogs against those of other groups; the highest order is
        /// frontmost.
        /// </summary>
        public DialogGroup Create(GameObject mainObject, GameObject pageObject, CancellationToken pageCt, int order)
        {
            var g = CreateInternal(mainObject, pageObject, pageCt);

            // ダイアログ（グループ）管理
            var orderdGroup = new OrderedDialogGroup(order, g);
            var disposable = Add(orderdGroup);

            // ページのCancellationと連動させる。
            if (pageCt != CancellationToken.None)
            {
                // An already-cancelled token drops the group at once, but the group is still
                // returned.
                if (pageCt.IsCancellationRequested)
                {
                    // 既に切れている場合
                    Remove(orderdGroup, disposable);
                }
                else
                {
                    // 正常時
                    IDisposable subscription = null;
                    // The registration disposes itself on cancellation; ?. covers a callback that
                    // runs before the assignment completes.
                    subscription = pageCt.Register(() =>
                    {
                        subscription?.Dispose();
                        Remove(orderdGroup, disposable);
                    });
                }
            }

            return g;
        }

        protected virtual DialogGroup CreateInternal(GameObject mainObject, GameObject pageObject, CancellationToken pageCt)
        {
            return new DialogGroup(mainObject, pageObject, _resourceProvider, pageCt);
        }

        #endregion

        #region Manage List

        /// <summary>
        /// List.Remove finds this entry by default field-wise struct equality on Order and Group.
        /// </summary>
        private struct OrderedDialogGroup
        {
            public int Order { get; }
            public DialogGroup Group { get; }

            public OrderedDialogGroup(int order, DialogGroup group)
            {
                Order = order;
                Group = group;
            }
        }

        private struct OrderedDialog
        {
            public int Order { get; }
            public DialogBase Dialog { get; }

            public OrderedDialog(int order, DialogBase dialog)
            {
                Order = order;
                Dialog = dialog;
            }

            /// <summary>
            /// Match used by OnDialogClosing; compares both order and dialog with ==.
            /// </summary>
            public bool Equals(int order, DialogBase dialog)
                => order == Order && dialog == Dialog;
        }
        
        /// <summary>
        /// Returns the subscriptions so that Remove can detach them.
        /// </summary>
        private IDisposable Add(OrderedDialogGroup orderdGroup)
        {
            _groups.Add(orderdGroup);

            var res = new CompositeDisposable();

            res.Add(orderdGroup.Group.DialogShowing.Subscribe(arg => OnDialogShowing(orderdGroup.Order, arg.Dialog)));
            res.Add(orderdGroup.Group.DialogClosing.Subscribe(arg => OnDialogClosing(orderdGroup.Order, arg.Dialog)));

            return res;
        }

        /// <summary>
        /// Detaches first so no further events arrive, then drops the group's tracked dialogs from
        /// _dialogs; the dialogs themselves are not closed here.
        /// </summary>
        private void Remove(OrderedDialogGroup orderdGroup, IDisposable disposable)
        {
            disposable.Dispose();

            _groups.Remove(orderdGroup);
            var dialogs = orderdGroup.Group.ShownDialogs.ToArray();
            foreach (var x in dialogs)
                OnDialogClosing(orderdGroup.Order, x);
        }

        private void OnDialogShowing(int order, DialogBase dialog)
        {
            _dialogs.Add(new OrderedDialog(order, dialog));
        }

        /// <summary>
        /// Removes only the first match. TakeWhile counts the entries before it: with [A(1), B(2)],
        /// closing B(2) counts 1 and removes index 1, while no match counts Count and removes
        /// nothing.
        /// </summary>
        private void OnDialogClosing(int order, DialogBase dialog)
        {
            var c = _dialogs.TakeWhile(x => !x.Equals(order, dialog))
                            .Count();
            if (_dialogs.Count() > c)
                _dialogs.RemoveAt(c);
        }

        #endregion

        /// <summary>
        /// Loops until the stream errors or completes, which disposes the composite and cancels
        /// cts. Each signal closes the frontmost dialog only if it exists, is loaded and allows
        /// external closing. Close failures are reported rather than rethrown.
        /// </summary>
        private async Task CloseLoop(IObservable<Null> externallyClosed)
        {
            var cts = new CancellationTokenSource();
            var disposable = new CompositeDisposable();
            disposable.Add(Disposable.Create(() => cts.Cancel()));
            disposable.Add(externallyClosed.Subscribe(_ => { }, _ => disposable.Dispose(), () => disposable.Dispose()));

            while (!cts.IsCancellationRequested)
            {
                await externallyClosed.ToFirstTask(cts.Token);
                if (cts.IsCancellationRequested) break;

                var current = CurrentDialog;
                if (current == null
                    || !current.CanCloseExternally
                    || !current.IsLoaded) continue;

                var ex = await current.CloseAsync().NoThrow();
                if (ex.Exception != null)
                    GeneratedCommon.ApplicationModel.Application.Current.ReportUnhandledException(ex.Exception);
            }
        }
    }
}
