// Stand-in for the Sdkbox in-app billing SDK: no store takes payment here, so every purchase answers
// unpaid on the next frame, unless a test's own call sets paysForTests.
using System;
using System.Collections;
using UnityEngine;

namespace Sdkbox {
    public enum ProductType { CONSUMABLE }

    public class Product {
        public string name, id, title, description, price, currencyCode;
        public float priceValue;
        public ProductType type;
    }

    public class IAP : MonoBehaviour {
        static IAP host;
        public static bool paysForTests;

        public static void purchase(string name, Action<bool, string> onResult) {
            if (host == null) {
                host = new GameObject("~IAP").AddComponent<IAP>();
            }
            host.StartCoroutine(Answer(paysForTests, onResult));
        }

        static IEnumerator Answer(bool paid, Action<bool, string> onResult) {
            yield return null;
            onResult(paid, paid ? null : "no payment was taken");
        }
    }
}
