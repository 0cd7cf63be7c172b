/*
 * Helpers that bridge blocking callers, async code and WPF threads. RunSync blocks on a task
 * started on the thread pool. The StartSTATask methods run work on a new single-threaded-apartment
 * thread and report the result through a task completion source. StartSTATaskInvoke also pumps a
 * dispatcher, and StartSTATaskResult blocks on it. The Invoke overloads run actions on a window's
 * dispatcher or on an STA thread, which WPF windows need.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Sage.CloudID.Helper.Utils
{
    public static class AsyncUtil
    {
        private static readonly TaskFactory _taskFactory = new TaskFactory(
                                                                CancellationToken.None,
                                                                TaskCreationOptions.None,
                                                                TaskContinuationOptions.None,
                                                                TaskScheduler.Default);

        /// <summary>
        /// Starting on the default scheduler runs the function on a pool thread with no
        /// synchronization context, so its awaits never try to resume on the blocked caller's
        /// thread. GetResult rethrows the first exception itself rather than an AggregateException.
        /// </summary>
        public static void RunSync(Func<Task> function)
        {
            _taskFactory.StartNew(function)
                        .Unwrap()
                        .GetAwaiter()
                        .GetResult();
        }

        public static TResult RunSync<TResult>(Func<Task<TResult>> function)
        {
            return _taskFactory.StartNew(function)
                               .Unwrap()
                               .GetAwaiter()
                               .GetResult();
        }
        
        public static Task StartSTATask(Action action)
        {
            var tcs = new TaskCompletionSource<object>();

            // Each call creates a new foreground STA thread with no message loop, and any
            // exception from the action is stored on the returned task.
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                    tcs.SetResult(null);
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });

            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return tcs.Task;
        }

        public static Task<TResult> StartSTATask<TResult>(Func<TResult> function)
        {
            var tcs = new TaskCompletionSource<TResult>();

            var thread = new Thread(() =>
            {
                try
                {
                    TResult result = function();
                    tcs.SetResult(result);
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });

            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return tcs.Task;
        }

        public static Task StartSTATaskInvoke(Func<Task> function)
        {
            var tcs = new TaskCompletionSource<object>();

            var thread = new Thread(() =>
            {
                // Queuing the function on this thread's dispatcher and then running the loop makes
                // awaits inside it resume on this same STA thread. After success or failure a
                // shutdown is requested, which ends Dispatcher.Run and lets the thread exit.
                Dispatcher.CurrentDispatcher.InvokeAsync(async () =>
                {
                    try
                    {
                        await function();
                        tcs.SetResult(null);
                    }
                    catch (Exception e)
                    {
                        tcs.SetException(e);
                    }

                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
                });

                Dispatcher.Run();
            });
            
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            return tcs.Task;
        }

        public static Task<TResult> StartSTATaskInvoke<TResult>(Func<Task<TResult>> function)
        {
            var tcs = new TaskCompletionSource<TResult>();

            var thread = new Thread(() =>
            {
               Dispatcher.CurrentDispatcher.InvokeAsync(async () =>
               {
                    try
                    {
                        TResult result = await function();
                        tcs.SetResult(result);
                    }
                    catch (Exception e)
                    {
                        tcs.SetException(e);
                    }

                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
                });

                Dispatcher.Run();
            });

            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            return tcs.Task;
        }
        
        public static void StartSTATaskResult(Func<Task> function)
        {
            // Blocks the caller until the STA work ends; Wait throws an AggregateException that
            // wraps any failure.
            Task task = StartSTATaskInvoke(function);
            task.Wait();
            if (task.Exception is not null)
            {
                throw task.Exception;
            }
        }

        public static TResult StartSTATaskResult<TResult>(Func<Task<TResult>> function)
        {
            Task<TResult> task = StartSTATaskInvoke(function);
            task.Wait();

            if (task.IsFaulted)
            {
                throw task.Exception;
            }
            return task.Result;            
        }
        
        public static void Invoke(Window window, Action action)
        {
            // Runs the action synchronously on the window's UI thread, calling it directly when
            // already there.
            if (!window.Dispatcher.CheckAccess())
            {
                window.Dispatcher.Invoke(action);
            }
            else
            {
                action();
            }
        }

        public static Thread Invoke(Action action)
        {
            // Off an STA thread, the action runs on a new STA thread that then pumps a dispatcher
            // loop so windows it opened stay responsive, and that thread is returned. On an STA
            // thread the action runs inline and null is returned.
            if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            {
                var thread = new Thread(() => 
                {
                    action();
                    Dispatcher.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                // As a background thread it does not keep the process alive after foreground
                // threads end.
                thread.IsBackground = true; 
                thread.Start();
                return thread;
            }
            else
            {
                action();
                return null;
            }
        }
    }
}
