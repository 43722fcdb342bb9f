using System;
using System.Windows.Input;

namespace BoardSharedStructures
{
    /// <summary>
    /// An item of the cart: something the user collected (a mini screen, a room) that is dropped
    /// on a board at a place and then acts there.
    /// </summary>
    public class CartItem
    {
        /// <summary>
        /// Creates an item that runs the given action when dropped.
        /// </summary>
        public CartItem(string name, bool isRoom, Action<CartItem> action)
        {
            Name = name;
            IsRoom = isRoom;
            ExecuteActionCommand = new ItemCommand(this, action);
        }

        /// <summary>
        /// The name shown in the cart.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The item is a room (a whole board), which cannot be dropped on a board.
        /// </summary>
        public bool IsRoom { get; private set; }

        /// <summary>
        /// Left of the place the item was dropped at.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Top of the place the item was dropped at.
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// Runs the item's action at its place.
        /// </summary>
        public ICommand ExecuteActionCommand { get; private set; }

        /// <summary>
        /// The name.
        /// </summary>
        public override string ToString()
        {
            return Name ?? string.Empty;
        }

        private sealed class ItemCommand : ICommand
        {
            private readonly CartItem _item;
            private readonly Action<CartItem> _action;

            public ItemCommand(CartItem item, Action<CartItem> action)
            {
                _item = item;
                _action = action;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return _action != null;
            }

            public void Execute(object parameter)
            {
                if (_action != null)
                {
                    _action(_item);
                }
            }
        }
    }
}
