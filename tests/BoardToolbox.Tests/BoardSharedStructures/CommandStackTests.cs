/*
 * Checks that CommandStack keeps its undo and redo history intact when a step's own Undo or Redo
 * enqueues another step. The stack is driven through undo, redo and undo again, and its two flags
 * and a shared log are checked after each call.
 */
using System.Collections.Generic;
using BoardUtilities;
using Xunit;

namespace BoardToolbox.Tests.BoardSharedStructures
{
    public class CommandStackTests
    {
        // A container's RemoveControl records a removal step of its own; when an undo or a redo
        // runs it, the stack must not take that step as a new change.
        [Fact]
        public void StepsCausedByUndoAndRedoAreNotRecorded()
        {
            var stack = new CommandStack(null);
            var log = new List<string>();
            // Only this step is enqueued, so a single undo must leave nothing more to undo.
            stack.Enqueue(new RecordingStep(stack, log));

            // Had the step enqueued inside Undo been recorded, CanUndo would still be true here.
            stack.Undo();
            Assert.False(stack.CanUndo);
            Assert.True(stack.CanRedo);

            stack.Redo();
            Assert.True(stack.CanUndo);
            Assert.False(stack.CanRedo);

            stack.Undo();
            Assert.False(stack.CanUndo);
            // The log belongs only to the first step, because the nested steps log into lists of
            // their own; so three entries mean exactly three calls reached it.
            Assert.Equal(new[] { "undo", "redo", "undo" }, log);
        }

        /// <summary>
        /// A step that enqueues a fresh step into its own stack each time it is undone or redone.
        /// </summary>
        private class RecordingStep : CommandItem
        {
            private readonly List<string> _log;

            public RecordingStep(CommandStack stack, List<string> log) : base(stack)
            {
                _log = log;
            }

            public override bool NeedsStackClearing
            {
                get { return true; }
            }

            public override void Undo()
            {
                _log.Add("undo");
                _commandStack.Enqueue(new RecordingStep(_commandStack, new List<string>()));
            }

            public override void Redo()
            {
                _log.Add("redo");
                _commandStack.Enqueue(new RecordingStep(_commandStack, new List<string>()));
            }

            /// <summary>
            /// Never merges, so each nested enqueue would stand as a step of its own.
            /// </summary>
            public override bool Merge(CommandItem newitem)
            {
                return false;
            }
        }
    }
}
