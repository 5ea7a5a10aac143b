/*
 * Serializable set of board preferences in which most settings are nullable, so each can stay
 * unset instead of taking the enum's zero value or false. The enum-typed fields use
 * PermissionLevel, AccessibilityLevel, Invitations and CardAgeMode.
 */
#pragma warning disable 108
using System;

namespace EasyFeedback.APIs {
	[Serializable]
	public struct Prefs {
		public Nullable<PermissionLevel> permissionLevel;
		public Nullable<AccessibilityLevel> voting;
		public Nullable<AccessibilityLevel> comments;
		public Nullable<Invitations> invitations;
		public Nullable<bool> selfJoin;
		public Nullable<bool> cardCovers;
		public Nullable<CardAgeMode> cardAging;
		public Nullable<bool> calendarFeedEnabled;
		public string background;
		/// <summary>
		/// Declared as object, so this struct does not fix the shape of the stored value.
		/// </summary>
		public object backgroundImage;
		public object backgroundImageScaled;
		public Nullable<bool> backgroundTile;
		public string backgroundBrightness;
		public string backgroundColor;
		public Nullable<bool> canBePublic;
		public Nullable<bool> canBeOrg;
		public Nullable<bool> canBePrivate;
		public Nullable<bool> canInvite;
	}
}
