// Stand-in of Unity's UnityEngine.UI for running the project's scripts here; it is not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action listener) => listeners.Add(listener);

            // An exception in a listener is logged, as Unity's event system does.
            public void Invoke()
            {
                foreach (Action listener in listeners)
                {
                    try
                    {
                        listener();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }
        }
    }
}
