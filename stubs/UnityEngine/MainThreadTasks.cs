// Stand-in for Unity's main-thread synchronization (its SynchronizationContext): task continuations queued from the frame loop run on it, after Update.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class MainThreadTasks : TaskScheduler
    {
        internal static readonly MainThreadTasks Instance = new MainThreadTasks();
        static readonly SynchronizationContext context = new Context();
        readonly Queue<Task> queue = new Queue<Task>();
        int thread = -1;

        protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
        protected override bool TryExecuteTaskInline(Task task, bool queued) => Environment.CurrentManagedThreadId == thread && TryExecuteTask(task);
        protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }

        /// <summary>Runs the action as a task of this scheduler, so ContinueWith calls inside it come back to the frame loop.</summary>
        internal static void Run(Action action)
        {
            if (TaskScheduler.Current == Instance) { action(); return; }
            Instance.thread = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(context);
            var task = new Task(action);
            task.RunSynchronously(Instance);
            if (task.Exception != null) throw task.Exception.InnerException;
        }

        /// <summary>Posts run as tasks of this scheduler, so FromCurrentSynchronizationContext continuations come back to the frame loop.</summary>
        sealed class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Task.Factory.StartNew(() => d(state), CancellationToken.None, TaskCreationOptions.None, Instance);
        }

        internal static void RunPending()
        {
            for (int n = Instance.queue.Count; n > 0; n--)
            {
                Task task;
                lock (Instance.queue) { if (Instance.queue.Count == 0) return; task = Instance.queue.Dequeue(); }
                Instance.TryExecuteTask(task);
            }
        }
    }
}
