/*
 * Request verbs for a web call: GET, POST and PUT, numbered zero to two.
 */
#pragma warning disable 108
namespace EasyFeedback.Core.Web {
	public enum WebRequestMethod {
		GET = 0,
		POST = 1,
		PUT = 2
	}
}
