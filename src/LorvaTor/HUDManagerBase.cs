/*
 * Base HUD manager that shows or hides the whole HUD by toggling the HUDParent object held in
 * HUDRefs, with empty virtual lifecycle hooks for subclasses to fill.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

namespace LorvaTor
{
public class HUDManagerBase : LifeCycleAttacher, ICoreLoopEvents, IInitializationEvents,
    IUpdateEvents, IFixedUpdateEvents
{
    [ReadOnly] public HUDRefs HUDRefs;

    protected override int GetExecutionOrder()
    {
        return -2000;
    }

    /// <summary>
    /// HUDRefs must be assigned before Show or Hide run, because both dereference it without a
    /// check.
    /// </summary>
    public virtual void Show()
    {
        HUDRefs.HUDParent.gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        HUDRefs.HUDParent.gameObject.SetActive(false);
    }

    public virtual void OnInit_AppLaunch()
    {
    }

    public virtual void OnInit_Init()
    {
    }

    public virtual void OnCoreLoop_Awake()
    {
    }

    public virtual void OnCoreLoop_Start()
    {
    }

    public virtual void OnUpdate_Update()
    {
    }

    public virtual void OnFixedUpdate_Update()
    {
    }

    public virtual void OnCoreLoop_End()
    {
    }
}
}
