/*
 * Small Rx helpers: one-shot responses, null filtering, conditional and list-backed observables,
 * and property-change streams built on INotifyPropertyChanged. The last method pairs an immediate
 * check of the property with WhenPropertyChanged, so a subscriber gets at most one value, whether
 * the property is already in the wanted state or reaches it later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace TalviRa
{
    public static class ReactiveExtensions
    {
        /// <summary>
        /// Emits the value and then completes, so the observer sees a single-value sequence.
        /// </summary>
        public static void Respond<T>(this IObserver<T> observer, T value)
        {
            observer.OnNext(value);
            observer.OnCompleted();
        }

        public static IObservable<T> WhereNotNull<T>(this IObservable<T> observable)
            => observable.Where(x => x != null).Select(x => x)!;

        /// <summary>
        /// The condition is read when If is called, not on each subscription.
        /// </summary>
        public static IObservable<T> If<T>(this IObservable<T> observable, bool condition)
            => condition ? observable : Observable.Empty<T>();

        public static IObservable<T> Return<T>(IEnumerable<T> values)
        {
            // Each subscription enumerates values again and pushes them synchronously inside
            // Subscribe; the returned Disposable.Empty cannot stop the loop midway.
            return Observable.Create<T>(observer =>
            {
                foreach (var value in values)
                {
                    observer.OnNext(value);
                }
                observer.OnCompleted();
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Each subscription attaches its own handler and detaches it on disposal. Only events
        /// whose PropertyName equals propertyName exactly pass, so an event raised with a null or
        /// empty name is dropped.
        /// </summary>
        public static IObservable<EventPattern<PropertyChangedEventArgs>> WhenPropertyChanged(this INotifyPropertyChanged obj, string propertyName)
            => Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                h => obj.PropertyChanged += h,
                h => obj.PropertyChanged -= h)
            .Where(e => e.EventArgs.PropertyName == propertyName);

        /// <summary>
        /// Create an observable that produces a single value when the observed property </br>
        /// has achieved the desired state.
        /// </summary>
        public static IObservable<EventPattern<PropertyChangedEventArgs>> IfPropertyIsValueOrOnFirstChange(
            this INotifyPropertyChanged obj,
            string propertyName,
            Func<bool> isDesiredValue)
        {
            return Observable.Create<EventPattern<PropertyChangedEventArgs>>(obs =>
            {
                // isDesiredValue is checked at subscription time; if it already holds, a synthetic
                // event with obj as sender is emitted and the sequence completes without attaching
                // to the event.
                if (isDesiredValue())
                {
                    obs.OnNext(new EventPattern<PropertyChangedEventArgs>(obj, new PropertyChangedEventArgs(propertyName)));
                    obs.OnCompleted();
                    return Disposable.Empty;
                }
                // Otherwise the first change of the property for which isDesiredValue holds is
                // forwarded. Take(1) then completes and detaches the handler, and disposing before
                // that detaches it too.
                return Disposable.Create(obj.WhenPropertyChanged(propertyName)
                                          .Where(_ => isDesiredValue())
                                          .Take(1)
                                          .Subscribe(obs)
                                          .Dispose);
            });
        }
    }
}
