/*
 * Declares an app-version query and an OAuth2 service that reports authentication results through
 * success, error and cancel events.
 */
using System;

namespace Zenlano.Interfaces
{
    public interface IApp
    {
        string GetVersion();
    }

    public interface IOAuth2Service
    {
        event EventHandler<string> OnSuccess;

        event EventHandler<string> OnError;

        event EventHandler OnCancel;

        void Authenticate(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl);
    }
}
