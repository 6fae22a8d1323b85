/*
 * Leaderboard backend: Init prepares it and IsReady reports readiness; every other call returns an
 * AsyncRequest carrying an entry count, a success flag or WWRank arrays.
 */
namespace WandWars
{
  public interface ILeaderboard
  {
    string Name { get; }
    bool IsReady { get; }
    void Init();

    AsyncRequest<int>        GetEntryCount();
    AsyncRequest<bool>       UpdateScore(WWRank rank);
    AsyncRequest<WWRank[]>   GetUserRank();
    AsyncRequest<WWRank[]>   GetFriendEntries(int start, int end);
    AsyncRequest<WWRank[]>   GetGlobalEntries(int start, int end);
    AsyncRequest<WWRank[]>   GetGlobalEntriesAroundUser(int pageSize);
  }
}
