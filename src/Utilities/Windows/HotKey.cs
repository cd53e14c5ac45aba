/*
 * A modifier-plus-key pair whose handlers run when firePressedEvent is called.
 */
namespace MightyBox.Utilities.Windows
{
    public class HotKey
    {
        public delegate void callback();

        public VirtualKey modifier { get; set; }
        public VirtualKey key { get; set; }
        private callback pressedHandlers;

        public event callback Pressed
        {
            add
            {
                // Locking serializes adding and removing handlers, so two threads subscribing at
                // once cannot lose one of the combined delegates.
                lock (this)
                {
                    pressedHandlers = pressedHandlers + value;
                }
            }
            remove
            {
                lock (this)
                {
                    pressedHandlers = pressedHandlers - value;
                }
            }
        }

        public HotKey(VirtualKey modifier, VirtualKey key, callback callback)
        {
            this.modifier = modifier;
            this.key = key;
            pressedHandlers += callback;
        }

        public void firePressedEvent()
        {
            // Runs every handler in the order added; at least one must be registered.
            pressedHandlers();
        }
    }
}
