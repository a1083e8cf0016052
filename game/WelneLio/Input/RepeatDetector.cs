/*
 * Records positions passed to Add when their mode shares a flag with Mode. After each entry it
 * checks whether the last _actionCount positions already occur earlier in the history often enough
 * to reach the threshold, and if so pushes that pattern to RepeatDetected. Detection stays off
 * until SetRepeatDetectionSetting is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using UnityEngine;

namespace WelneLio.Input
{
    /// <summary>
    /// リピートを検知する。
    /// マウス／タッチパネル用
    /// </summary>
    public class RepeatDetector
    {
        [Flags]
        public enum DetectionMode
        {
            None = 0,
            Press = 1,
            Release = 2
        }

        public DetectionMode Mode { get; set; } = DetectionMode.Press;

        List<Vector2> _history = new List<Vector2>();
        Subject<Vector2[]> _repeatDetected = new Subject<Vector2[]>();

        int? _actionCount, _repeatCountThreshold;
        int _historyMax = 30;

        public IEnumerable<Vector2> History => _history;
        public IObservable<Vector2[]> RepeatDetected => _repeatDetected;

        public void SetRepeatDetectionSetting(int actionCount, int repeatCountThreshold)
        {
            _actionCount = actionCount;
            _repeatCountThreshold = repeatCountThreshold;
        }

        public void SetHistoryMax(int historyMax)
        {
            _historyMax = historyMax;
        }

        public void Clear()
        {
            _history.Clear();
        }

        internal void Add(Vector2 position, DetectionMode mode)
        {
            if ((Mode & mode) == 0) return;
            _history.Add(position);
            var pattern = GetRepeatPattern();
            if (pattern != null) _repeatDetected.OnNext(pattern);
            // Runs after detection, so the new entry is examined first; the whole history is then
            // dropped, not trimmed.
            if (_history.Count > _historyMax) _history.Clear();
        }

        Vector2[] GetRepeatPattern()
        {
            if (_actionCount == null || _actionCount < 2 || _repeatCountThreshold < 1) return null;
            var start = _history.Count - _actionCount.Value;
            if (start < 0) return null;
            var lastAction = _history.Skip(start).ToArray();
            // Patterns made of one repeated position, such as tapping the same spot, are not
            // reported.
            if (lastAction.All(x => x == lastAction.First())) return null; //リピートがすべて同じ値の操作とき
            var sameActionCount = 0;
            // Windows end before the final pattern, so the final pattern is never counted against
            // itself. Example with actionCount 2 and threshold 1: A,B,A,B gives no iteration,
            // while A,B,A,B,A,B finds A,B at index 0.
            for (var i = 0; i < _history.Count - _actionCount * 2; i++)
            {
                if (lastAction.SequenceEqual(History.Skip(i).Take(_actionCount.Value))) sameActionCount++;
                if (sameActionCount >= _repeatCountThreshold) return lastAction;
            }
            return null;
        }
    }
}
