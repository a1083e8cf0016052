/*
 * Contract for a view tied to one element that can switch its visual state asynchronously.
 */
using UnityEngine;
using System.Threading.Tasks;

namespace BrateVo.Drama.Views.Unity
{
    using ViewModels;

    public interface IElementView
    {
        Element Element { get; }
        GameObject GameObject { get; }

        Task GoToStateAsync(string state);
    }
}
