// Stand-in for the app store's billing service: a plain stand-in. It answers unpaid: nothing is
// bought and there is nothing to restore. Only a test's own call (AnswerPaid, internal to the
// stand-ins and the tests) makes it answer paid.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace Billing
{
    public static class BillingService
    {
        static bool paid;
        static readonly List<string> owned = new List<string>();

        internal static void AnswerPaid(bool answerPaid) { paid = answerPaid; }

        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            if (paid) owned.Add(productId);
            onResult(productId, paid);
        }

        public static void Restore(Action<string[]> onRestored) { onRestored(paid ? owned.ToArray() : new string[0]); }

        public static string[] Owned { get { return owned.ToArray(); } }

        public static void Consume(string productId) { owned.Remove(productId); }

        internal static void Reset()
        {
            paid = false;
            owned.Clear();
        }
    }
}
