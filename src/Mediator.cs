/*
 * Chooses an IMediator implementation on first use: the SDK-backed one in builds, or in the editor
 * when the game settings enable it, and the logging one otherwise. The result is cached in
 * _Mediator, so later changes to the setting do not swap it.
 */
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;

public static class Mediator
{
    private static bool m_IsMediatorSDKEnabled;
    
    public static IMediator Instance
    {
        get
        {
            m_IsMediatorSDKEnabled = Application.isEditor == false || GlobalConfig<GameSettings>.Instance.General.IsMediatorSDKEnabled;
            
            if (_Mediator == null)
            {
                if (m_IsMediatorSDKEnabled)
                {
                    Debug.Log("Created MediatorSDK");
                    _Mediator = new MediatorSDK();
                }
                else
                {
                    Debug.Log("Created MediatorProject");
                    _Mediator = new MediatorProject();
                }
            }
            return _Mediator;
        }
    }

    private static IMediator _Mediator = null;
}
