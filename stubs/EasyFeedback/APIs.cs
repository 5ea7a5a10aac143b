// Stands in for Easy Feedback Form's Trello API records (namespace EasyFeedback.APIs) that src names but does
// not declare: Board, Label, List. The game only holds arrays of them (BoardCollection, LabelCollection,
// ListCollection) and never reads a member, so they carry none.
using System;

namespace EasyFeedback.APIs
{
	[Serializable]
	public class Board
	{
	}

	[Serializable]
	public class Label
	{
	}

	[Serializable]
	public class List
	{
	}
}
