using System;

namespace WelneLio.Updatables
{
    /// <summary>
    /// 継続的な処理を実行する更新可能なオブジェクトを表します。
    /// </summary>
    public abstract class ContinualInstruction : IUpdatable<UpdateTime>, IDisposable
    {
        /// <summary>
        /// 更新に合わせて行われる処理を実行します。
        /// </summary>
        public abstract void Update(in UpdateTime data);

        /// <summary>
        /// このインスタンスが破棄されたかどうかを取得します。
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// このインスタンスが持つリソースを解放します。
        /// </summary>
        public virtual void Dispose()
            => IsDisposed = true;
    }
}
