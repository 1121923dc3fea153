// Stand-in for the app store behind Unity IAP (UnityEngine.Purchasing): every purchase is answered unpaid and nothing is restored, unless a test's own call says otherwise.
using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool pays;
        static string[] restores = new string[0];

        static Store()
        {
            Host.OnReset += () => SetForTests(false);
        }

        internal static void SetForTests(bool pay, params string[] restored)
        {
            pays = pay;
            restores = restored;
        }

        public static void Purchase(string productId, Action<bool> onResult)
        {
            Debug.Log("Store: " + productId + (pays ? " paid" : " unpaid"));
            onResult(pays);
        }

        public static void RestoreTransactions(Action<string[]> onRestored)
        {
            Debug.Log("Store: restored " + string.Join(",", restores));
            onRestored(restores);
        }
    }
}
