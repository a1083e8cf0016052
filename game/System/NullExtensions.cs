namespace System
{
    public static class NullExtensions
    {
        public static void OnNext(this IObserver<Null> observer) => observer.OnNext(null);

        public static IDisposable Subscribe(this IObservable<Null> source, Action onNext) => source.Subscribe(_ => onNext());
    }
}
