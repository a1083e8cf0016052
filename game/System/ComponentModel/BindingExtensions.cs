/*
 * Extension methods on a PropertyChangedEventHandler delegate that write a new value into a
 * backing field and raise PropertyChanged only when the value actually differs. Every SetProperty
 * overload follows the same order: compare, assign through the ref parameter, call
 * OnPropertyChanged, and return whether a change happened. OnPropertyChanged does nothing when the
 * delegate is null, so callers can pass an event field that has no subscribers.
 * SetCollectionProperty also moves an item-level handler from the old collection's items to the
 * new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.ComponentModel
{
    public static class BindingExtensions
    {
        #region PropertyChangedEventHandler
        /// <summary>
        /// Generic fallback: object.Equals handles null on either side and boxes value types. For
        /// bool, int, float, double and their nullable forms, overload resolution picks the
        /// exact-type overloads below, which compare with == instead. Example: storage 5 and value
        /// 5 returns false with no event; value 6 stores 6, raises the event for propertyName and
        /// returns true.
        /// </summary>
        public static bool SetProperty<T>(this PropertyChangedEventHandler p, ref T storage, T value, string propertyName, object sender)
        {
            if (object.Equals(storage, value)) return false;

            // Assigning before raising means handlers that read the property back already see the
            // new value.
            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            return true;
        }
        /// <summary>
        /// Same as the string overload but takes a prebuilt PropertyChangedEventArgs, so a caller
        /// can reuse one cached instance instead of allocating one per change.
        /// </summary>
        public static bool SetProperty<T>(this PropertyChangedEventHandler p, ref T storage, T value, PropertyChangedEventArgs e, object sender)
        {
            if (object.Equals(storage, value)) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref bool storage, bool value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref int storage, int value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref float storage, float value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref double storage, double value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            return true;
        }
        /// <summary>
        /// Nullable == is true when both sides are null or both hold equal values, so null to null
        /// raises nothing while null to false does raise.
        /// </summary>
        public static bool SetProperty(this PropertyChangedEventHandler p, ref bool? storage, bool? value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref int? storage, int? value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref float? storage, float? value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref double? storage, double? value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref bool storage, bool value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref int storage, int value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);

            return true;
        }
        /// <summary>
        /// long has only this args-based overload; a long passed with a string name goes through
        /// the generic object.Equals version.
        /// </summary>
        public static bool SetProperty(this PropertyChangedEventHandler p, ref long storage, long value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref float storage, float value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref double storage, double value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref bool? storage, bool? value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref int? storage, int? value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref float? storage, float? value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);

            return true;
        }
        public static bool SetProperty(this PropertyChangedEventHandler p, ref double? storage, double? value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);

            return true;
        }

        public static bool SetCollectionProperty<T>(this PropertyChangedEventHandler p, ref IEnumerable<T> storage, IEnumerable<T> value, string propertyName, object sender, PropertyChangedEventHandler itemPropertyChanged)
            where T : INotifyPropertyChanged
        {
            // For these interface-typed sequences == compares references, so a different
            // collection object holding the same items still counts as a change and rewires every
            // handler.
            if (storage == value) return false;

            if (storage != null)
            {
                // Unhook the old items first so items that leave the collection stop reporting
                // into itemPropertyChanged.
                foreach (var item in storage)
                    item.PropertyChanged -= itemPropertyChanged;
            }

            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            // Hooking happens after the event by enumerating the new sequence; a null value just
            // leaves every old item detached.
            if (storage != null)
            {
                foreach (var item in storage)
                    item.PropertyChanged += itemPropertyChanged;
            }

            return true;
        }
        #endregion

        #region PropertyChangedEventHandler (with PropertyChangedEventArgs)
        /// <summary>
        /// Builds fresh args on every call; the null check on p skips raising when there are no
        /// subscribers.
        /// </summary>
        public static void OnPropertyChanged(this PropertyChangedEventHandler p, string propertyName, object sender)
        {
            if (p != null)
            {
                p(sender, new PropertyChangedEventArgs(propertyName));
            }
        }

        public static void OnPropertyChanged(this PropertyChangedEventHandler p, PropertyChangedEventArgs e, object sender)
        {
            if (p != null)
            {
                p(sender, e);
            }
        }
        #endregion
    }
}
