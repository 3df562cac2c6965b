/*
 * Stores a stub response key on a service and later loads the matching stub, throwing if the key
 * is null or empty.
 */
using System;

namespace Beltelio.Mock.StubbedData
{
    public static class StubbedServiceExtension
    {
        public static void SetStubbedResponseKey(this IStubbedService service, string key)
        {
            service.stubbedResponseKey = key;
        }

        public static T GetStubbedResponse<T>(this IStubbedService service) where T : IStubbedData, new()
        {
            if (service.stubbedResponseKey == null || service.stubbedResponseKey == string.Empty)
            {
                throw new Exception("stubbedResponseKey 沒有設定");
            }
            // The new T only supplies stubbedDataName for the lookup.
            return new T().CreateStubbedData(service.stubbedResponseKey);
        }
    }
}
