/*
 * Tests that the process-wide single-instance guard reports a second start while the instance is
 * held, and stops reporting it once released.
 */
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.Presentation.Main;
using Xunit;

namespace Tests
{
    public class SingletonTests
    {
        [Fact]
        public void ASecondStartIsToldWhileTheFirstHoldsTheInstance()
        {
            Assert.False(TWpfSingleton.Instance.IsRunning(TDatabaseType.SqlServer));
            // The first call takes the instance, so this second call finds it already held.
            Assert.True(TWpfSingleton.Instance.IsRunning(TDatabaseType.SqlServer));

            TWpfSingleton.Instance.UnInitSingleton();
            Assert.False(TWpfSingleton.Instance.IsRunning(TDatabaseType.SqlServer));
            // Releasing again leaves the guard free for later runs.
            TWpfSingleton.Instance.UnInitSingleton();
        }
    }
}
