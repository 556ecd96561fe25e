using System;

/// <summary>
/// Class with must be converted to XML for saving. Ensure this class has [System.Serializable] attribute.
/// </summary>
[Serializable]
public abstract class SaveController
{
    /// <summary>
    /// Kept out of serialized data so the listener is never written with the save.
    /// </summary>
    [NonSerialized]
    private Action OnSaveRequested = null;

    public void SetSaveRequestedListener(Action listener)
    {
        OnSaveRequested = listener;
    }

    public void SaveRequest()
    {
        // Throws if no listener was set. SetSaveRequestedListener must run first.
        OnSaveRequested();
    }
}
