/*
 * Sends a fixed Apple receipt, transaction id and product id to the purchase validator and logs
 * the outcome, with one public entry point per scenario. Each scenario first restores the three
 * working fields from the constants through Correctify, then corrupts at most one of them, and
 * then calls TestValidation. This order keeps a bad value set by an earlier scenario out of the
 * next run. TestValidation builds a ValidateRequestApple from the current fields and from
 * identifiers held by singletons, serializes it to JSON, and passes a callback that only logs.
 */
using System;
using UnityEngine;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;

public class DalmelixLambdaTest : MonoBehaviour {

  /// <summary>
  /// Baseline values that Correctify copies back into the working fields. The receipt is an opaque
  /// encoded string that is passed on unchanged.
  /// </summary>
  const string ORIGPID = "com.mindmobapp.download";
  const string ORIGTID = "1000000046178817";
  const string ORIG_RECEIPT = "ew0KCSJzaWduYXR1cmUiID0gIkFwTVVCQzg2QWx6TmlrVjVZdHJaQU1pSlFiSzhFZGVYazYza1dCQVh6bEM4ZFhHdWpxNDdabklZS29GRTFvTi9GUzhjWGxGZnA5WVh0OWlNQmRMMjUwbFJSbWlOR2J5aGl0cnlZVkFRb3JpMzJXOWFSMFQ4TC9hWVZCZGZXK095L1F5UFpFbW9OS3hobnQyV05TVURvVWhaOForNHBQNzBwZTVrVVFsYmRJVmhBQUFEVnpDQ0ExTXdnZ0k3b0FNQ0FRSUNDR1VVa1UzWldBUzFNQTBHQ1NxR1NJYjNEUUVCQlFVQU1IOHhDekFKQmdOVkJBWVRBbFZUTVJNd0VRWURWUVFLREFwQmNIQnNaU0JKYm1NdU1TWXdKQVlEVlFRTERCMUJjSEJzWlNCRFpYSjBhV1pwWTJGMGFXOXVJRUYxZEdodmNtbDBlVEV6TURFR0ExVUVBd3dxUVhCd2JHVWdhVlIxYm1WeklGTjBiM0psSUVObGNuUnBabWxqWVhScGIyNGdRWFYwYUc5eWFYUjVNQjRYRFRBNU1EWXhOVEl5TURVMU5sb1hEVEUwTURZeE5ESXlNRFUxTmxvd1pERWpNQ0VHQTFVRUF3d2FVSFZ5WTJoaGMyVlNaV05sYVhCMFEyVnlkR2xtYVdOaGRHVXhHekFaQmdOVkJBc01Fa0Z3Y0d4bElHbFVkVzVsY3lCVGRHOXlaVEVUTUJFR0ExVUVDZ3dLUVhCd2JHVWdTVzVqTGpFTE1Ba0dBMVVFQmhNQ1ZWTXdnWjh3RFFZSktvWklodmNOQVFFQkJRQURnWTBBTUlHSkFvR0JBTXJSakYyY3Q0SXJTZGlUQ2hhSTBnOHB3di9jbUhzOHAvUndWL3J0LzkxWEtWaE5sNFhJQmltS2pRUU5mZ0hzRHM2eWp1KytEcktKRTd1S3NwaE1kZEtZZkZFNXJHWHNBZEJFakJ3Ukl4ZXhUZXZ4M0hMRUZHQXQxbW9LeDUwOWRoeHRpSWREZ0p2MllhVnM0OUIwdUp2TmR5NlNNcU5OTEhzREx6RFM5b1pIQWdNQkFBR2pjakJ3TUF3R0ExVWRFd0VCL3dRQ01BQXdId1lEVlIwakJCZ3dGb0FVTmgzbzRwMkMwZ0VZdFRKckR0ZERDNUZZUXpvd0RnWURWUjBQQVFIL0JBUURBZ2VBTUIwR0ExVWREZ1FXQkJTcGc0UHlHVWpGUGhKWENCVE16YU4rbVY4azlUQVFCZ29xaGtpRzkyTmtCZ1VCQkFJRkFEQU5CZ2txaGtpRzl3MEJBUVVGQUFPQ0FRRUFFYVNiUGp0bU40Qy9JQjNRRXBLMzJSeGFjQ0RYZFZYQWVWUmVTNUZhWnhjK3Q4OHBRUDkzQmlBeHZkVy8zZVRTTUdZNUZiZUFZTDNldHFQNWdtOHdyRm9qWDBpa3lWUlN0USsvQVEwS0VqdHFCMDdrTHM5UVVlOGN6UjhVR2ZkTTFFdW1WL1VndkRkNE53Tll4TFFNZzRXVFFmZ2tRUVZ5OEdYWndWSGdiRS9VQzZZNzA1M3BHWEJrNTFOUE0zd294aGQzZ1NSTHZYaitsb0hzU3RjVEVxZTlwQkRwbUc1K3NrNHR3K0dLM0dNZUVONS8rZTFRVDlucC9LbDFuaithQnc3QzB4c3kwYkZuYUFkMWNTUzZ4ZG9yeS9DVXZNNmd0S3Ntbk9PZHFUZXNicDBiczhzbjZXcXMwQzlkZ2N4Ukh1T01aMnRtOG5wTFVtN2FyZ09TelE9PSI7DQoJInB1cmNoYXNlLWluZm8iID0gImV3b0pJbTl5YVdkcGJtRnNMWEIxY21Ob1lYTmxMV1JoZEdVdGNITjBJaUE5SUNJeU1ERXlMVEEwTFRNd0lEQTRPakExT2pVMUlFRnRaWEpwWTJFdlRHOXpYMEZ1WjJWc1pYTWlPd29KSW05eWFXZHBibUZzTFhSeVlXNXpZV04wYVc5dUxXbGtJaUE5SUNJeE1EQXdNREF3TURRMk1UYzRPREUzSWpzS0NTSmlkbkp6SWlBOUlDSXlNREV5TURReU55STdDZ2tpZEhKaGJuTmhZM1JwYjI0dGFXUWlJRDBnSWpFd01EQXdNREF3TkRZeE56ZzRNVGNpT3dvSkluRjFZVzUwYVhSNUlpQTlJQ0l4SWpzS0NTSnZjbWxuYVc1aGJDMXdkWEpqYUdGelpTMWtZWFJsTFcxeklpQTlJQ0l4TXpNMU56azRNelUxT0RZNElqc0tDU0p3Y205a2RXTjBMV2xrSWlBOUlDSmpiMjB1YldsdVpHMXZZbUZ3Y0M1a2IzZHViRzloWkNJN0Nna2lhWFJsYlMxcFpDSWdQU0FpTlRJeE1USTVPREV5SWpzS0NTSmlhV1FpSUQwZ0ltTnZiUzV0YVc1a2JXOWlZWEJ3TGsxcGJtUk5iMklpT3dvSkluQjFjbU5vWVhObExXUmhkR1V0YlhNaUlEMGdJakV6TXpVM09UZ3pOVFU0TmpnaU93b0pJbkIxY21Ob1lYTmxMV1JoZEdVaUlEMGdJakl3TVRJdE1EUXRNekFnTVRVNk1EVTZOVFVnUlhSakwwZE5WQ0k3Q2draWNIVnlZMmhoYzJVdFpHRjBaUzF3YzNRaUlEMGdJakl3TVRJdE1EUXRNekFnTURnNk1EVTZOVFVnUVcxbGNtbGpZUzlNYjNOZlFXNW5aV3hsY3lJN0Nna2liM0pwWjJsdVlXd3RjSFZ5WTJoaGMyVXRaR0YwWlNJZ1BTQWlNakF4TWkwd05DMHpNQ0F4TlRvd05UbzFOU0JGZEdNdlIwMVVJanNLZlE9PSI7DQoJImVudmlyb25tZW50IiA9ICJTYW5kYm94IjsNCgkicG9kIiA9ICIxMDAiOw0KCSJzaWduaW5nLXN0YXR1cyIgPSAiMCI7DQp9";


  static Action<DalmelixPurchaseValidator.DalmelixValidationResult> ya;

  /// <summary>
  /// Working copies that the scenario methods overwrite. TestValidation reads these fields and
  /// never reads the constants directly.
  /// </summary>
  string pId = ORIGPID;
  string tId = ORIGTID;
  string receipt = ORIG_RECEIPT;


  public void TestValidation()
  {
    // Combines the current working fields with a fixed product name, the number 100 and the
    // currency code EUR, plus advertiser, game and user ids read from singletons. The trailing
    // numeric arguments are passed as they stand.
    ValidateRequestApple request = new ValidateRequestApple(tId, receipt, pId,
                                                           "test product name or 100 EUR",
                                                           100,
                                                           "EUR",
                                                           WelrinorSingleton<WelrinorIdentifiers>.Instance.WelrinorAdvertiserId,
                                                           WelrinorSingleton<Dalmelix>.Instance.GameId.ToString(),
                                                           WelrinorSingleton<Dalmelix>.Instance.UserId,
                -7d,
                2000,
                50,
                100);

    // The request is handed over as its JSON text, tagged with the Apple store. The result only
    // reaches the logging callback and never feeds back into any field.
    WelrinorSingleton<DalmelixPurchaseValidator>.Instance.ValidatePurchase(
      DalmelixPurchaseValidator.STORE.APPLE, request.ToJson(),
      (result) => {
                    // Both branches log at warning level with IsSuccess and ErrorMessage and
                    // differ only in their leading text.
                    if (result.IsSuccess) {
                      Debug.LogWarning("Receipt validated successfully.  IsSuccess:" + result.IsSuccess + " , Error:" + result.ErrorMessage);
                    } else {
                      Debug.LogWarning("Receipt validation failed. IsSuccess:" + result.IsSuccess + " , Error:" + result.ErrorMessage);
                    }
                  });

  }

  public void WrongProductId()
  {
    Correctify();
    pId = "WrongProductId";
    TestValidation();
  }

  public void WrongTransactionId()
  {
    Correctify();
    tId = "WrongTransactionId";
    TestValidation();
  }

  public void WrongReceipt()
  {
    Correctify();
    // Swapping every lowercase 'a' for 'b' changes the encoded receipt's content while keeping its
    // length.
    receipt = ORIG_RECEIPT.Replace("a","b");
    TestValidation();
  }

  public void Correct()
  {
    Correctify();
    TestValidation();
  }

  /// <summary>
  /// Resets all three working fields to the constants, and every public scenario calls it before
  /// doing anything else.
  /// </summary>
  private void Correctify()
  {
    receipt = ORIG_RECEIPT;
    pId = ORIGPID;
    tId = ORIGTID;
  }

}
