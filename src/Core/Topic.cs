/*
 * Defines Topic as a base record with one nested record subtype per state, some carrying a room id
 * and one carrying a room plus root event id. Because these are records, two topics of the same
 * subtype with equal ids compare equal.
 */
using System.Text.Json;

namespace FenteLix.Core;

/// <summary>
/// The different states of our app.
/// </summary>
internal record Topic
{
  /// <summary>
  /// Records with no parameters hold no data, so any two Shell instances compare equal.
  /// </summary>
  public record Shell : Topic { }
  public record ChatList : Topic { }
  public record Room(string RoomId) : Topic { }
  /// <summary>
  /// Two values compare equal only when both RoomId and RootEventId match.
  /// </summary>
  public record RabbitHole(string RoomId, string RootEventId) : Topic { }
  public record RoomInfo(string RoomId) : Topic { }
  public record People : Topic { }
  public record Directory : Topic { }
  public record Gallery(string RoomId) : Topic { }
  public record RabbitHoles(string RoomId) : Topic { }
  public record PushCheck : Topic { }
  public record Settings : Topic { }
  public record Search : Topic { }
  public record LinkDevice : Topic { }
  public record Call : Topic { }
  public record Notices : Topic { }
  public record CallHost : Topic { }
  public record WatchLink : Topic { }
  public record Connections : Topic { }
  public record Connect : Topic { }
  public record Plans : Topic { }
  public record MergePicker(string RoomId) : Topic { }
  public record Archived : Topic { }
  public record Licences : Topic { }
  public record Rabbit : Topic { }
  public record RabbitLeaveOut : Topic { }

}
