/*
 * Checks that backend JSON becomes typed models. Parse wraps a result body in a status-200
 * envelope, deserializes it with a SmartJsonConverter built from the request type, and reads the
 * result back as the response type. The other two tests use model methods directly: story lines
 * named after the player and an NPC, and a season score merged from fetched data.
 */
using System;
using Beltelio.Logic.Backend;
using Newtonsoft.Json;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Xunit;

namespace Obtero.Tests
{
	public class ModelTests
	{
		static T Parse<T>(Type requestType, string result)
		{
			var json = "{\"status\":200,\"error\":0,\"timestamp\":1,\"result\":" + result + "}";
			// The converter is given the request type, so each response is paired with the request
			// it answers.
			var response = JsonConvert.DeserializeObject<JsonNetBackendResponse>(json, new SmartJsonConverter(requestType));
			return response.GetContent<T>();
		}

		[Fact]
		public void ResponsesTypeTheirTeamRankingStoryAndMailData()
		{
			var team = Parse<TeamChangeSyllableResponse>(typeof(TeamChangeSyllableRequest), "{\"team\":{\"id\":12,\"syllable\":\"KA\"}}").team;
			Assert.Equal("KA", team.syllable);

			var ranking = Parse<EventRankingResponse>(typeof(EventRankingRequest),
				"{\"event_user_rankings\":[{\"point\":120,\"player\":{\"id\":5,\"name\":\"P5\"}}],\"rows\":1}");
			Assert.Equal(120, ranking.eventUserRankings[0].point);
			Assert.Equal("P5", ranking.eventUserRankings[0].player.name);

			var detail = Parse<EventDetailResponse>(typeof(EventDetailRequest),
				"{\"opening_story\":{\"id\":31,\"story_serifs\":[{\"id\":1,\"story_id\":31,\"character_type\":2,\"character_id\":101,\"serif\":\"hi\"}]},\"user_gifts\":[]}");
			// A character_type of 2 on the wire maps to Const.CharacterType.Npc.
			Assert.Equal(Const.CharacterType.Npc, detail.openingStory.storySerifs[0].characterType);

			var mails = Parse<MailListResponse>(typeof(MailListRequest),
				"{\"user_mails\":[{\"id\":1,\"seq_number\":9,\"subject\":\"hi\"}],\"last_seq_number\":9,\"first_seq_number\":1}");
			Assert.Equal("hi", mails.userMails[0].subject);
			Assert.Equal(9, mails.userMails[0].seqNumber);
			Assert.Equal(9, mails.lastSeqNumber);
		}

		[Fact]
		public void StoryLinesAreNamedAfterThePlayerAndTheNpc()
		{
			var story = JsonConvert.DeserializeObject<StoryData>("{\"id\":1,\"story_serifs\":[" +
				"{\"character_type\":1,\"character_id\":0,\"serif\":\"me\",\"character_name\":\"\"}," +
				"{\"character_type\":2,\"character_id\":0,\"serif\":\"npc\",\"character_name\":\"\"}," +
				"{\"character_type\":3,\"character_id\":201,\"serif\":\"cutie\",\"character_name\":\"C\"}]}");
			var npc = JsonConvert.DeserializeObject<NpcData>("{\"id\":117,\"name\":\"N117\"}");

			// Type-1 lines take the player's name passed in ("Taro"), and type-2 lines take the
			// NPC's name ("N117"). The type-3 line keeps its own character_name "C".
			var lines = story.GetStorySerifs(npc, "Taro");

			Assert.Equal(new[] { "Taro", "N117", "C" }, lines.ConvertAll(l => l.characterName).ToArray());
			// The NPC line's character_id of 0 resolves to the NPC's id, 117.
			Assert.Equal(117, lines[1].actualCharacterId);
			// The story's own first serif still has an empty name, so the naming does not write
			// back into it.
			Assert.Equal("", story.storySerifs[0].characterName);
		}

		[Fact]
		public void ADetailedSeasonScoreTakesEveryFieldOfAFetchedOne()
		{
			var detail = new TeamSeasonScoreDetailData { game = 3, rank = 5, win = 1, lose = 2, battingAverage = ".250" };
			// Every field the fetched data sets replaces the detail's value (game 3→10, rank 5→1,
			// win 1→7, lose 2→3). battingAverage, not set there, stays ".250".
			detail.Merge(new TeamSeasonScoreLargeData { seasonId = 2, earnedRun = 30, run = 40, game = 10, rank = 1, win = 7, lose = 3, canPlayAtKoshien = true });
			Assert.Equal(new long[] { 2, 30, 40, 10, 1, 7, 3 }, new long[] { detail.seasonId, detail.earnedRun, detail.run, detail.game, detail.rank, detail.win, detail.lose });
			Assert.True(detail.canPlayAtKoshien);
			Assert.Equal(".250", detail.battingAverage);
		}
	}
}
