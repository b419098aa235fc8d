// Stand-in for NIFCLOUD mobile backend push (NCMB.NCMBManager, NCMBSettings, NCMBPushPayload): a desktop has no push service, so registration fails.
using UnityEngine;

namespace NCMB
{
	public class NCMBPushPayload
	{
	}

	public class NCMBManager : MonoBehaviour
	{
		public delegate void OnRegistrationDelegate(string errorMessage);
		public delegate void OnNotificationReceivedDelegate(NCMBPushPayload payload);

		public static event OnRegistrationDelegate onRegistration;
		public static event OnNotificationReceivedDelegate onNotificationReceived;

		internal static void Registered(string error_message)
		{
			if (onRegistration != null)
			{
				onRegistration(error_message);
			}
		}
	}

	public class NCMBSettings : MonoBehaviour
	{
		public void Init()
		{
			NCMBManager.Registered("push notifications are not available on this device");
		}
	}
}
