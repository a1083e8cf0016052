using System;

namespace WelneLio.UI.Controls
{
    public interface IView
    {
        bool IsEnabled { get; set; }

        bool IsVisible { get; set; }

        /// <summary>
        /// Reports pointer down and up; Pressed tells which one occurred.
        /// </summary>
        IObservable<PressEventPattern> Press { get; }

        /**
		 Click은 클릭시 호출된다.
		Down-Up으로 처리해서 Pressed를 거쳐 확인해야하지만
		고려하지 않았으므로 일반클릭을 사용할 땐 Press뿐 아니라 Click도 호출되어야 안심 할 수 있다.
		*/
        IObservable<ViewEventPattern> Click { get; }
        IObservable<ViewEventPattern> ShortClick { get; }
        IObservable<ViewEventPattern> Hold { get; }
    }

    /// <summary>
    /// A view that contains child views.
    /// </summary>
    public interface IViewPanel : IView
    {
        System.Collections.Generic.IEnumerable<IView> Children { get; }
    }

    /// <summary>
    /// A view that yields a result value.
    /// </summary>
    public interface IViewResult<TResult> 
    {
        TResult Result { get;}
    }
}
