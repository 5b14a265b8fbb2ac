/*
 * Keeps the single feedback configuration record, code "Setup", in a static cache that is loaded
 * from a B1 user table on first use. The load passes GetRecord a callback that calls
 * AddRecordIfItDoesNotExist with a default "Setup" record. UpdateConfiguration writes a record and
 * then reloads the cache, so later GetConfiguration calls return the stored values.
 */
using System;
using SBO.QuariFen.Model;
using SBO.DI;

namespace SBO.QuariFen.Control
{
    public class FeedbackController
    {
        private const string DefaultCode = "Setup";

        /// <summary>
        /// Null until the first GetConfiguration call. It is static, so every caller shares the
        /// same object.
        /// </summary>
        private static FeedbackControl _cachedConfig;
        public static FeedbackControl GetConfiguration()
        {
            if (_cachedConfig == null)
            {
                _cachedConfig = GetFromDatabase();
            }
            return _cachedConfig;
        }

        private static FeedbackControl GetFromDatabase()
        {
            Action<B1UserTable> addCallback = ut =>
                                                  {
                                                      B1UserTable.AddRecordIfItDoesNotExist(new FeedbackControl(DefaultCode, DefaultCode, true));
                                                  };
            
            return B1UserTable.ObjectGenerator<FeedbackControl>.GetRecord(DefaultCode, addCallback);            
        }

        public static void UpdateConfiguration(FeedbackControl feedbackControl)
        {
            B1UserTable.UpdateRecord(feedbackControl);
            // Reloading right after the write stops GetConfiguration from returning the old cached
            // object.
            RefreshCache();
        }

        private static void RefreshCache()
        {
            _cachedConfig = GetFromDatabase();
        }
    }
}
