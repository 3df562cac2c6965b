using System;
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Weather reports: My Page's weather board opens the weekly report, and from there the monthly one.</summary>
	public sealed class WeatherTests : GameTest
	{
		[Fact]
		public void MemberReadsTheWeeklyAndMonthlyWeatherReports()
		{
			// The reply starts on the first of last month (the game's clock is UTC+8), so its days cover this week wherever the test runs.
			DateTime today = DateTime.UtcNow.AddHours(8).Date;
			DateTime start = new DateTime(today.Year, today.Month, 1).AddMonths(-1);
			_game.Launch(member: true, edit: dir =>
			{
				string file = Path.Combine(dir, "weather_report", "list.json");
				File.WriteAllText(file, File.ReadAllText(file).Replace("2026-11-01", start.ToString("yyyy-MM-dd")));
			});
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_playerWeatherDisplay/signboard");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/weather_report/list league_id=1&year=" + today.Year + "&month=" + today.Month + "&"));

			// A row shows its date only where the reply holds that day's weather; the sunny reporter speaks.
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_text: 晴天氣象主播的天氣預報　今天：晴天"));
			Assert.Contains("WeeklyWeatherItem00000000/_dayLabel: " + today.Day + "\n", _game.Output.ToString());
			Assert.Contains("WeeklyWeatherItem00000006/_dayLabel: " + today.AddDays(6).Day + "\n", _game.Output.ToString());

			// The featured player is refused.
			_game.TapWhenShown("/WeeklyWeatherReportScene/OnFeaturedPlayerButtonClick");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: 編成錯誤"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");

			// The monthly report lists the reply's three months, this one second.
			_game.TapWhenShown("/WeeklyWeatherReportScene/OnMonthlyReportButtonClick");
			Assert.True(_game.ScreenShows("MonthlyWeatherItem00000002/_monthNumberLabel: " + start.AddMonths(2).Month + "\n"));
			Assert.Contains("MonthlyWeatherItem00000001/_monthNumberLabel: " + today.Month + "\n", _game.Output.ToString());
		}
	}
}
