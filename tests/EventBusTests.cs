/*
 * Registers an EventMain listener, triggers the event and expects its data to arrive, then expects
 * nothing after the listener is removed.
 */
using FToolBox;
using Xunit;

namespace Tests
{
    public class EventBusTests
    {
        [Fact]
        public void ListenerGetsTriggeredDataUntilRemoved()
        {
            using var game = new TestGame();
            object got = null;
            FTEventCallbackWithContext listener = context => got = context.data;
            EventMain.Add("test-event", listener);

            EventMain.Trigger("test-event", 42, "x");
            // The trailing arguments of Trigger reach the listener as one object array, in order.
            Assert.Equal(new object[] { 42, "x" }, (object[])got);

            got = null;
            EventMain.Remove("test-event", listener);
            EventMain.Trigger("test-event", 1);
            Assert.Null(got);
        }
    }
}
