// Stand-in for Cysharp's UniTask: awaitable tasks whose continuations run inside the engine's frame
// step, on its thread, waits counted in scaled frame time, and the reactive property, cancellation
// and async streams that the game uses.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Cysharp.Threading.Tasks
{
    public readonly struct AsyncUnit
    {
    }

    /// <summary>
    /// The awaiter of UniTask and UniTask&lt;T&gt;: continuations run when the result is set.
    /// </summary>
    public sealed class Promise<T> : ICriticalNotifyCompletion
    {
        private Action _continuation;
        private Exception _error;
        private T _result;

        public bool IsCompleted { get; private set; }

        internal void SetResult(T result)
        {
            _result = result;
            Complete();
        }

        internal void SetException(Exception error)
        {
            _error = error;
            Complete();
        }

        private void Complete()
        {
            IsCompleted = true;
            var continuation = _continuation;
            _continuation = null;
            continuation?.Invoke();
        }

        public T GetResult()
        {
            if (_error != null)
            {
                ExceptionDispatchInfo.Throw(_error);
            }

            return _result;
        }

        public void OnCompleted(Action continuation)
        {
            if (IsCompleted)
            {
                continuation();
            }
            else
            {
                // Continuations stack up here, so one promise can be awaited many times; UniTask's
                // own source takes a single continuation and throws if awaited twice.
                _continuation += continuation;
            }
        }

        public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly Promise<AsyncUnit> _promise;

        internal UniTask(Promise<AsyncUnit> promise)
        {
            _promise = promise;
        }

        /// <summary>
        /// A default UniTask has no promise, so awaiting it gets a null awaiter; in UniTask, a
        /// default UniTask counts as already completed.
        /// </summary>
        public Promise<AsyncUnit> GetAwaiter() => _promise;

        /// <summary>
        /// Ends once the frames from the next one on add up to the delay in scaled time; a
        /// cancelled token ends it with OperationCanceledException at the next frame.
        /// </summary>
        public static UniTask Delay(int millisecondsDelay, CancellationToken cancellationToken = default)
        {
            // A token that is already cancelled still waits for the next frame here, while
            // UniTask's Delay returns a cancelled task at once.
            var promise = new Promise<AsyncUnit>();
            var left = millisecondsDelay / 1000f;
            Engine.AddToLoop(() =>
            {
                left -= Time.deltaTime;
                if (cancellationToken.IsCancellationRequested)
                {
                    promise.SetException(new OperationCanceledException(cancellationToken));
                }
                else if (left <= 0)
                {
                    promise.SetResult(default);
                }

                return !promise.IsCompleted;
            });
            return new UniTask(promise);
        }
    }

    public readonly struct UniTask<T>
    {
        private readonly Promise<T> _promise;

        internal UniTask(Promise<T> promise)
        {
            _promise = promise;
        }

        public Promise<T> GetAwaiter() => _promise;
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        public void Forget()
        {
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        private Promise<AsyncUnit> _promise;

        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { _promise = new Promise<AsyncUnit>() };

        public UniTask Task => new UniTask(_promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult() => _promise.SetResult(default);

        public void SetException(Exception exception) => _promise.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => awaiter.OnCompleted(((IAsyncStateMachine)stateMachine).MoveNext);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => AwaitOnCompleted(ref awaiter, ref stateMachine);
    }

    /// <summary>
    /// A UniTaskVoid's failure is logged; a cancellation ends it quietly.
    /// </summary>
    public struct AsyncUniTaskVoidMethodBuilder
    {
        private AsyncUniTaskMethodBuilder _builder;

        public static AsyncUniTaskVoidMethodBuilder Create() => default;

        public UniTaskVoid Task => default;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
        }

        public void SetException(Exception exception)
        {
            if (!(exception is OperationCanceledException))
            {
                Debug.LogException(exception);
            }
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => _builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => _builder.AwaitOnCompleted(ref awaiter, ref stateMachine);
    }

    /// <summary>
    /// Only holds a value; in UniTask this type is also an async enumerable that wakes readers when
    /// Value changes, and this one is not.
    /// </summary>
    public class AsyncReactiveProperty<T>
    {
        public AsyncReactiveProperty(T value)
        {
            Value = value;
        }

        public T Value { get; set; }

        public static implicit operator T(AsyncReactiveProperty<T> property) => property.Value;
    }

    public interface IUniTaskAsyncEnumerable<out T>
    {
        IUniTaskAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default);
    }

    public interface IUniTaskAsyncEnumerator<out T>
    {
        T Current { get; }

        UniTask<bool> MoveNextAsync();
    }

    public static class UnityAsyncExtensions
    {
        public static CancellationToken GetCancellationTokenOnDestroy(this MonoBehaviour monoBehaviour)
        {
            monoBehaviour._destroyCancellation ??= new CancellationTokenSource();
            if (!monoBehaviour)
            {
                monoBehaviour._destroyCancellation.Cancel();
            }

            return monoBehaviour._destroyCancellation.Token;
        }

        public static Promise<AsyncUnit> GetAwaiter(this AsyncOperation asyncOperation)
        {
            var promise = new Promise<AsyncUnit>();
            asyncOperation.completed += () => promise.SetResult(default);
            return promise;
        }

        /// <summary>
        /// Each later change of the toggle, until either token is cancelled.
        /// </summary>
        public static IUniTaskAsyncEnumerable<bool> OnValueChangedAsAsyncEnumerable(this Toggle toggle, CancellationToken cancellationToken) =>
            new EventValues<bool>(toggle.onValueChanged, cancellationToken);

        private sealed class EventValues<T> : IUniTaskAsyncEnumerable<T>, IUniTaskAsyncEnumerator<T>
        {
            private readonly CancellationToken _source;
            private CancellationToken _enumeration;
            private Promise<bool> _waiting;

            public EventValues(UnityEvent<T> unityEvent, CancellationToken cancellationToken)
            {
                _source = cancellationToken;
                unityEvent.AddListener(value =>
                {
                    var waiting = _waiting;
                    _waiting = null;
                    Current = value;
                    waiting?.SetResult(!_source.IsCancellationRequested && !_enumeration.IsCancellationRequested);
                });
            }

            public T Current { get; private set; }

            public IUniTaskAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default)
            {
                _enumeration = cancellationToken;
                return this;
            }

            public UniTask<bool> MoveNextAsync() => new UniTask<bool>(_waiting = new Promise<bool>());
        }
    }
}

namespace Cysharp.Threading.Tasks.Linq
{
    public static class UniTaskAsyncEnumerable
    {
        /// <summary>
        /// Yields once a frame, from the next frame on.
        /// </summary>
        public static IUniTaskAsyncEnumerable<AsyncUnit> EveryUpdate() => new Frames(default);

        /// <summary>
        /// Calls the action with each value; disposing the result stops it.
        /// </summary>
        public static IDisposable Subscribe<T>(this IUniTaskAsyncEnumerable<T> source, Action<T> action)
        {
            var cancellation = new CancellationTokenSource();
            Run(source.GetAsyncEnumerator(cancellation.Token), action).Forget();
            return new Subscription(cancellation);
        }

        private static async UniTaskVoid Run<T>(IUniTaskAsyncEnumerator<T> enumerator, Action<T> action)
        {
            while (await enumerator.MoveNextAsync())
            {
                action(enumerator.Current);
            }
        }

        private sealed class Frames : IUniTaskAsyncEnumerable<AsyncUnit>, IUniTaskAsyncEnumerator<AsyncUnit>
        {
            private readonly CancellationToken _cancellation;

            public Frames(CancellationToken cancellation)
            {
                _cancellation = cancellation;
            }

            public AsyncUnit Current => default;

            public IUniTaskAsyncEnumerator<AsyncUnit> GetAsyncEnumerator(CancellationToken cancellationToken = default) => new Frames(cancellationToken);

            public UniTask<bool> MoveNextAsync()
            {
                var next = new Promise<bool>();
                Engine.AddToLoop(() =>
                {
                    next.SetResult(!_cancellation.IsCancellationRequested);
                    return false;
                });
                return new UniTask<bool>(next);
            }
        }

        private sealed class Subscription : IDisposable
        {
            private readonly CancellationTokenSource _cancellation;

            public Subscription(CancellationTokenSource cancellation)
            {
                _cancellation = cancellation;
            }

            public void Dispose() => _cancellation.Cancel();
        }
    }
}
