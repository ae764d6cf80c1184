/*
 * Declares the push-notification operations that each platform implementation must supply,
 * covering log levels, registration, tag management, subscription, posting and location. GetTags
 * and IdsAvailable return void, so these calls hand no value back to the caller directly.
 */
using System.Collections.Generic;

namespace Com.OneSignal
{
    public interface OneSignalPlatform
    {
        void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);

        void RegisterForPushNotifications();

        void SendTag(string tagName, string tagValue);

        void SendTags(IDictionary<string, string> tags);

        void GetTags();

        void DeleteTag(string key);

        void DeleteTags(IList<string> keys);

        void IdsAvailable();

        void SetSubscription(bool enable);

        void PostNotification(Dictionary<string, object> data);

        void SyncHashedEmail(string email);

        void PromptLocation();
    }
}
