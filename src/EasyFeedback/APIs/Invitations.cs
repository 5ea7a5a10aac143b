/*
 * Who may send invitations: admins (zero) or members (one).
 */
#pragma warning disable 108
namespace EasyFeedback.APIs {
	public enum Invitations {
		admins = 0,
		members = 1
	}
}
