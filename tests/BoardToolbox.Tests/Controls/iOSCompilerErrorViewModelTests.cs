/*
 * Checks the view model for an iOS compiler error. Its fix command should run the error's fix
 * action once and send one screen-compile request through the default messenger. Its icon should
 * be the red one for any critical error and otherwise depend on the error type.
 */
using System.Collections.Generic;
using BoardSharedStructures;
using BoardToolbox.Controls;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class iOSCompilerErrorViewModelTests
    {
        /// <summary>
        /// Pack URI prefix of the icon images; each expected icon is this prefix plus a file name.
        /// </summary>
        private const string Images = "pack://application:,,,/BoardToolbox;component/iOS/Images/";

        [Fact]
        public void FixingAnErrorRunsItsFixAndAsksForTheScreenToBeCompiledAgain()
        {
            var fixes = 0;
            var compileRequests = new List<ViewModelUtils.ScreenCompileMessage>();
            var recipient = new object();
            // The messenger is process-wide, so the listener is registered under its own recipient
            // and unregistered in finally, which stops it from collecting messages after this
            // test.
            Messenger.Default.Register<ViewModelUtils.ScreenCompileMessage>(recipient, compileRequests.Add);
            try
            {
                var error = new iOSCompilerErrorViewModel(new CompilerError(null, CompilerErrorType.Warning, false, "Lock the size", () => fixes++));

                error.FixCommand.Execute(null);

                Assert.Equal(1, fixes);
                Assert.Single(compileRequests);
            }
            finally
            {
                Messenger.Default.Unregister(recipient);
            }
        }

        [Fact]
        public void ACriticalErrorShowsTheRedIconWhateverItsTypeAndTheOthersTheIconOfTheirType()
        {
            // The first error is critical and gets the red icon although it is a warning; Success
            // and Error, when not critical, share the same icon.
            Assert.Equal(Images + "Alert_r_12px.png", new iOSCompilerErrorViewModel(new CompilerError(null, CompilerErrorType.Warning, true, "")).ErrorIcon);
            Assert.Equal(Images + "Alert_y_12px.png", new iOSCompilerErrorViewModel(new CompilerError(null, CompilerErrorType.Warning, false, "")).ErrorIcon);
            Assert.Equal(Images + "Alert_g_12px.png", new iOSCompilerErrorViewModel(new CompilerError(null, CompilerErrorType.Message, false, "")).ErrorIcon);
            Assert.Equal(Images + "Alert_b_12px.png", new iOSCompilerErrorViewModel(new CompilerError(null, CompilerErrorType.Success, false, "")).ErrorIcon);
            Assert.Equal(Images + "Alert_b_12px.png", new iOSCompilerErrorViewModel(new CompilerError(null, CompilerErrorType.Error, false, "")).ErrorIcon);
        }
    }
}
