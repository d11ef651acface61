/*
 * Pairs a batch file's path with its contents, so a reply can delete exactly the file that was
 * posted.
 */
namespace Backoffice
{
    public class RequestData
    {
        public string path;
        public string postData;

        public RequestData(string path, string postData)
        {
            this.path = path;
            this.postData = postData;
        }
    }
}
