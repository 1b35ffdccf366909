// Stand-in for the Mobage SDK's billing (MobageBankDebit, Bank.Account, the bank UI): nothing is ever paid. A
// transaction is answered as cancelled by the user and the coin balance is 0. Only a test may switch the answer to
// paid, with MobageBankDebit.TestSetPaid(true); nothing in the game or the player calls it. The bank keeps the ids it
// paid, which the game server stand-in asks (as a real game server asks the platform) before it credits a purchase.
using System;
using System.Collections.Generic;

public static class MobageBankDebit
{
	static bool s_testPaid;
	static HashSet<string> s_paid = new HashSet<string>();

	public static void TestSetPaid(bool paid) { s_testPaid = paid; }

	public static bool IsPaid(string transactionId) { lock (s_paid) return s_paid.Contains(transactionId); }

	public static void continueTransaction(string transactionId, BankTranDlgCmpCallBackLib.OnSuccess onSuccess,
		BankTranDlgCmpCallBackLib.OnError onError, BankTranDlgCmpCallBackLib.OnCancel onCancel)
	{
		bool paid = s_testPaid;
		if (paid) lock (s_paid) s_paid.Add(transactionId);
		SdkCallbacks.Post(() =>
		{
			if (paid) onSuccess(new MobageTransaction { id = transactionId });
			else if (onCancel != null) onCancel();
		});
	}
}

namespace Mobage
{
	public static class Bank
	{
		public static class Account
		{
			public static void GetBalance(Action<int> onSuccess, Action<MobageError> onError)
			{
				SdkCallbacks.Post(() => onSuccess(0));
			}
		}
	}
}
