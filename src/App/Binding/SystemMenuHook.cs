using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Localization;

namespace App.Binding
{
    /*
     * Обеспечивает добавление пунктов в системное меню окна.
     * Для формы создаётся экземпляр класса, через который добавляются пункты меню.
     * В обработчике WndProc формы должна вызываться обработка сообщений
     * (HandleMessage).
     */
    internal class SystemMenuHook
    {
        /*
         * Сообщение, поступающее в обработчик WndProc, когда пользователь выбирает
         * пункт системного меню.
         */
        private const int WmSysCommand = 0x112;

        /*
         * Обычный пункт меню (строка)
         */
        private const int MfString = 0x0;
        /* 
         * Флаг, который требуется передать в AppendMenu, чтобы добавить
         * разделитель
         */
        private const int MfSeparator = 0x800;
        /*
         * Используется для доступа к форме и установки системного меню
         */
        private Form form;
        /*
         * Содержит хэндл системного меню
         */
        private IntPtr systemMenu;
        /*
         * Счётчик добавленных пунктов меню, идентификаторы начинаются с 1
         */
        private int itemCount;
        /*
         * Список пунктов, добавленных до появления хендла окна
         */
        private List<PendingMenuItem> pendingItems;

        private static IntPtr GetSystemMenu(IntPtr hWnd, bool revert) { return SystemMenu.GetSystemMenu(hWnd, revert); }

        private static bool AppendMenu(IntPtr hMenu, int flags, int itemId, string caption) { return SystemMenu.AppendMenu(hMenu, flags, itemId, caption); }

        [DllImport("user32.dll", EntryPoint = "InsertMenu", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool InsertMenu(IntPtr hMenu, int position, int flags, int itemId, string caption);

        /*
         * Методы, вызываемые при выборе добавленных пунктов
         */
        private List<Action> actions = new List<Action>();

        /// <summary>
        /// Items added before the window handle exists are queued and appended once HandleCreated
        /// fires; if the handle already exists the menu is fetched at once.
        /// </summary>
        internal SystemMenuHook(Form form)
        {
            this.form = form;
            // Если хэндл окна не готов, отложить процесс добавления пунктов
            if (!form.IsHandleCreated)
            {
                form.HandleCreated += OnHandleCreated;
            }
            else
            {
                // Вызвать добавление пунктов
                OnHandleCreated(null, null);
            }
        }

        /*
         * Добавляет пункт в меню, при необходимости с разделителем перед ним
         * В качестве параметра action задаёт метод, вызываемый при выборе установленного пункта
         */
        internal void AddMenuItem(string caption, Action action, bool separator)
        {
            // Ids are assigned before the handle check so queued and immediate items share one
            // sequence starting at 1; the id minus one is the item's index in actions.
            int itemId = ++itemCount;
            // Если хэндл окна ещё не готов, сформировать список для отложенного добавления пункта
            if (!form.IsHandleCreated)
            {
                if (pendingItems == null)
                {
                    pendingItems = new List<PendingMenuItem>();
                }

                var item = new PendingMenuItem();
                item.SetItemId(itemId);
                item.SetCaption(caption);
                item.SetAction(action);
                item.SetIsSeparator(separator);
                // The action is stored in actions below, not read back from the queued item, so
                // the order of AddMenuItem calls alone fixes which action an id runs.
                pendingItems.Add(item);
            }
            else
            {
                // Вставить разделитель, если требуется
                if (separator)
                {
                    // A separator gets id 0, which InvokeAction never dispatches, so it never
                    // consumes an action slot.
                    AppendMenu(systemMenu, MfSeparator, 0, StringTable.GetString10());
                }

                // Добавить пункт меню
                AppendMenu(systemMenu, MfString, itemId, caption);
            }

            // Добавить метод
            actions.Add(action);
        }

        /*
         * Обработчик WndProc
         */
        internal void HandleMessage(ref Message message)
        {
            // Only WM_SYSCOMMAND is inspected; the form's WndProc must still pass the message to
            // its base so standard commands keep working.
            if (message.Msg == WmSysCommand)
            {
                InvokeAction(ref message);
            }
        }
        /*
         * Вызывается, когда хэндл окна создан.
         * Выполняет отложенное добавление пунктов в меню
         */
        private void OnHandleCreated(object sender, EventArgs args)
        {
            // Unsubscribing makes the queue flush once per subscription; a recreated handle does
            // not re-add the items through this handler.
            form.HandleCreated -= OnHandleCreated;
            this.AttachMenu();
        }

        /*
         * Добавляет отложенные пункты в меню
         */
        internal void AttachMenu()
        {
            // Passing false returns the window's existing menu for modification rather than
            // resetting it to the default.
            systemMenu = GetSystemMenu(form.Handle, false);
            if (pendingItems != null)
            {
                foreach (PendingMenuItem item in pendingItems)
                {
                    if (item.GetIsSeparator())
                    {
                        AppendMenu(systemMenu, MfSeparator, 0, StringTable.GetString10());
                    }

                    // Items are appended in the order they were queued so
                    // their ids stay in sequence.
                    AppendMenu(systemMenu, MfString, item.GetItemId(), item.GetCaption());
                }
                // Очистить лист, больше не требуется
                pendingItems = null;
            }
        }

        /*
         * Обрабатывает назначенное для события действие
         */
        private void InvokeAction(ref Message message)
        {
            // Custom ids are 1..itemCount; any other wParam, such as a standard system command, is
            // ignored. Example: with 3 items, wParam 2 runs actions[1].
            if ((long)message.WParam > 0 && (long)message.WParam <= itemCount)
            {
                // Если wParam больше числа пунктов, добавленных в системное меню,
                // значит было выбрано другое стандартное событие
                // Invoke action
                actions[(int)message.WParam - 1].Invoke();
            }
        }
        /* 
         * Класс позволяет создать список добавляемых пунктов
         */
        private class PendingMenuItem
        {
            private int itemId;
            private string caption;
            private Action action;
            private bool isSeparator;
            internal int GetItemId()
            {
                return itemId;
            }

            internal void SetItemId(int value)
            {
                itemId = value;
            }

            internal string GetCaption()
            {
                return caption;
            }

            internal void SetCaption(string value)
            {
                caption = value;
            }

            internal Action GetAction()
            {
                return action;
            }

            internal void SetAction(Action value)
            {
                action = value;
            }

            internal bool GetIsSeparator()
            {
                return isSeparator;
            }

            internal void SetIsSeparator(bool value)
            {
                isSeparator = value;
            }
        }
    }
}
