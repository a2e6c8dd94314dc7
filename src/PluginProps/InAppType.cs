/*
 * Numbered states of an in-app purchase, from InAppNoPayment at 0 to InAppRefound at 7.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace PluginProps{
    public enum InAppType {
		InAppNoPayment = 0,
		InAppNoWantToBuy = 1,
		InAppWantToBuy = 2,
		InAppFailed = 3,
		InAppRestored = 4,
		InAppRestoredFailed = 5,
		InAppBuyed = 6,
		InAppRefound = 7
	}

}
