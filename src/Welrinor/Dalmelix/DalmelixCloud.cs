/*
 * Invokes a remote AWS Lambda function by name with a string payload. It reports back through a
 * callback that gets a success flag plus either the UTF-8 decoded response payload or the
 * exception message. The client is created on first use from the credentials and region held by
 * the DalmelixLogin singleton. Logout drops the client, so the next call builds a fresh one from
 * whatever credentials exist at that moment.
 */
using System;

using Amazon.Lambda;
using Amazon.Runtime;
using Amazon.Lambda.Model;
using Amazon.CognitoIdentity;

using ValbeNex;

namespace Welrinor.Dalmelix
{
  /// <summary>
  /// This class holds the Lambda client object that's required for invoking
  /// AWS Lambda functions.
  /// </summary>
  public class DalmelixCloud : WelrinorSingleton<DalmelixCloud>
  {
    #region Variables and Properties

    private Amazon.Lambda.IAmazonLambda _lambdaClient;
    private IAmazonLambda LambdaClient
    {
      get {
        // Credentials and Region are read only when the client is created. Changes made to them
        // later take effect only after Logout clears this field.
        if (_lambdaClient == null) {
          _lambdaClient = new AmazonLambdaClient(WelrinorSingleton<DalmelixLogin>.Instance.Credentials, WelrinorSingleton<DalmelixLogin>.Instance.Region);
        }
        return _lambdaClient;
      }
    }

    #endregion

    #region Cloud Calls

    public void InvokeCloud(string functionName, string input, Action<bool, string> response) {
      LambdaClient.InvokeAsync( new InvokeRequest(){ FunctionName = functionName, Payload = input }, (responseObject) =>
            {
              if (responseObject.Exception == null) {
                // The payload stream is copied to a byte array and decoded as UTF-8 text before it
                // is handed to the caller.
                response( true, System.Text.Encoding.UTF8.GetString( responseObject.Response.Payload.ToArray() ) );

              }
              else {
                // A failure is reported to analytics and written to the error log before the
                // callback runs. The callback then receives false and the exception message in
                // place of a payload.
                ValbeNexbaseAnalytics.SendCloudAPIError(functionName, input, responseObject.Exception.Message);
                WelrinorLog.Error(functionName + " Error  :" + responseObject.Exception.Message, null);
                
                response(false, responseObject.Exception.Message);
              }
            }
        );
   }

    #endregion

    #region Logout

    public void Logout()
    {
      // Discards the client built from the old credentials, and LambdaClient rebuilds it on its
      // next use.
      _lambdaClient = null;
    }

    #endregion


  }
}
