// Stand-in for the vendor's licence server, which can't be had here: it refuses every activation.
namespace Licensing
{
    public static class LicenceServer
    {
        /// <summary>
        /// Asks the server to activate the key for the product. The answer is true with the new
        /// licence state in reply, or false with the reason in reply.
        /// </summary>
        public static bool Activate(string productCode, string licenceKey, out string reply)
        {
            reply = "The licence server refused the key for " + productCode + ".";
            return false;
        }
    }
}
