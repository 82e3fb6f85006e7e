/*
 * Holds one short message per stage, in Japanese and in English, and returns the one for a stage
 * number in the language PlayData.LangMode selects. The static constructor fills both lists once,
 * before GetData first reads them. The two lists are kept index for index, so a given position
 * holds the same message in both languages. Stage numbers are 1-based, so stage n reads index n -
 * 1. Several slots hold empty strings, and GetData also returns an empty string for numbers
 * outside the list.
 */
using System.Collections.Generic;
using System;

public class MeigenData
{
	// 日本語
	private static List<string> jpList;
	/// <summary>
	/// English counterpart of jpList, with the same count (55) and order, so a stage shows the
	/// matching message whichever language is chosen.
	/// </summary>
	private static List<string> enList;

	/// <summary>
	/// Runs once, before the first access to MeigenData, so GetData never sees null lists; each
	/// list ends with 55 entries, covering stages 1 to 55.
	/// </summary>
	static MeigenData()
	{
		// One local list is filled and then handed to jpList; a fresh list is created for the
		// English entries.
		var list = new List<string>();
		// The first six slots, stages 1 to 6, are empty, so GetData returns an empty string for
		// them just as for an out-of-range stage; a caller can't tell the two apart by the result.
		list.Add("");
		list.Add("");
		list.Add("");
		list.Add("");
		list.Add("");
		list.Add("");
		// Index 6, stage 7, is the first stage with a message. Breaks use Environment.NewLine,
		// which is "\r\n" on Windows and "\n" on Unix-like platforms.
		list.Add("SFはいつか現実になる");
		list.Add("それは未来に" + System.Environment.NewLine + "つながる希望か？");
		// The last line is wrapped in Unity rich-text tags that draw it in a size-12 colored font;
		// the tags only render in a text component with rich text enabled, otherwise they show as
		// plain characters.
		list.Add("創ると遊ぶという" + System.Environment.NewLine + "概念はひとつになる" + System.Environment.NewLine + "<color=#808040><size='12'>Unity</size></color>");
		list.Add("心の内で達成した物事は、" + System.Environment.NewLine + "外の現実を変えていく" + System.Environment.NewLine + "<color=#808040><size='12'>プルタルコス</size></color>");
		list.Add("時として問題は複雑であり、" + System.Environment.NewLine + "答えは簡単である" + System.Environment.NewLine + "<color=#808040><size='12'>ドクター・スース</size></color>");
		// Stage 12's entry is a tip about a seven-tap gesture rather than a quote; its English
		// twin sits at the same index.
		list.Add("裏技紹介" + System.Environment.NewLine + "手のアイコンを7回連続" + System.Environment.NewLine + "タップでシェア機能出現");
		list.Add("未来は過去の相似形");
		list.Add("もし時間が" + System.Environment.NewLine + "無限にあったら" + System.Environment.NewLine + "何をやりたい？");
		list.Add("今を変えないと、" + System.Environment.NewLine + "先延ばしにしてきたことは" + System.Environment.NewLine + "今後も出来ない");
		list.Add("やりたい事だけやっても" + System.Environment.NewLine + "人生の時間は全然足りない");
		list.Add("短い人生は、時間の浪費に" + System.Environment.NewLine + "よって、いっそう短くなる" + System.Environment.NewLine + "<color=#808040><size='12'>サミュエル・ジョンソン</size></color>");
		list.Add("今やるか、一生やらないか");
		list.Add("遅くともやらないよりはまし");
		list.Add("100点目指すのは" + System.Environment.NewLine + "自由だが、" + System.Environment.NewLine + "時間は自由じゃない");
		list.Add("完璧を目指すより、" + System.Environment.NewLine + "まず終わらせろ" + System.Environment.NewLine + "<color=#808040><size='12'>マーク・ザッカーバーグ</size></color>");
		list.Add("7割できれば良しとする。" + System.Environment.NewLine + "速さが全てを駆逐する。");
		list.Add("メメント・モリ" + System.Environment.NewLine + "（自分がいつか必ず" + System.Environment.NewLine + "死ぬことを忘れるな）");
		list.Add("仕事は楽しいかね？" + System.Environment.NewLine + "デイル・ドーテン");
		list.Add("エンジニアは怠ける" + System.Environment.NewLine + "ために努力するのが" + System.Environment.NewLine + "好きなんだ");
		list.Add("既存の道を進むより、" + System.Environment.NewLine + "道なきところに足跡を残せ" + System.Environment.NewLine + "<color=#808040><size='12'>ラルフ・ワルド・エマ―ソン</size></color>");
		list.Add("なりたかった自分になるのに、" + System.Environment.NewLine + "遅すぎることなど決してない" + System.Environment.NewLine + "<color=#808040><size='12'>ジョージ・エリオット</size></color>");
		list.Add("夢見ることができれば、" + System.Environment.NewLine + "それは実現できる。" + System.Environment.NewLine + "<color=#808040><size='12'>ウォルト・ディズニー</size></color>");
		list.Add("意志あるところに" + System.Environment.NewLine + "道は開ける");
		list.Add("好きなことを仕事にすれば、" + System.Environment.NewLine + "一生働かなくてすむ" + System.Environment.NewLine + "<color=#808040><size='12'>孔子</size></color>");
		list.Add("人生は一度しかない");
		list.Add("世の中をちょっと" + System.Environment.NewLine + "舐めてるくらいが" + System.Environment.NewLine + "ちょうどいい");
		list.Add("世界は大きな遊び場");
		list.Add("楽観的であれ！");
		list.Add("思っているほど" + System.Environment.NewLine + "みんな他人に興味ない。");
		list.Add("みんな、周りのことよりも" + System.Environment.NewLine + "自分の吹き出物のほうが" + System.Environment.NewLine + "心配なのさ");
		list.Add("やらずに後悔するより、" + System.Environment.NewLine + "やって後悔しろ");
		list.Add("決断しないことは、" + System.Environment.NewLine + "ときとして間違った行動より" + System.Environment.NewLine + "たちが悪い。<color=#808040><size='12'>ヘンリー・フォード</size></color>");
		list.Add("勇気は夢を現実に" + System.Environment.NewLine + "変える魔法である。");
		list.Add("0と1では雲泥の差");
		// Two NewLines in a row leave an empty line between the text and the tagged attribution.
		list.Add("Think different" + System.Environment.NewLine + System.Environment.NewLine + "<color=#808040><size='12'>Apple</size></color>");
		list.Add("不可能とは、 誰かに" + System.Environment.NewLine + "決めつけられることではない" + System.Environment.NewLine + "<color=#808040><size='12'>モハメド・アリ</size></color>");
		list.Add("決断するときは人に聞くな" + System.Environment.NewLine + "自分に聞け！" + System.Environment.NewLine + "<color=#808040><size='12'>フリードリヒ・ニーチェ</size></color>");
		list.Add("挑戦しないってことは" + System.Environment.NewLine + "緩やかな衰退を意味する");
		list.Add("迷ったら勇気が必要な方");
		list.Add("燕雀安んぞ" + System.Environment.NewLine + "鴻鵠の志を知らんや");
		list.Add("考えた通りの人間へと、" + System.Environment.NewLine + "人は変化する" + System.Environment.NewLine + "<color=#808040><size='12'>マハトマ・ガンディー</size></color>");
		list.Add("周りを気にせず" + System.Environment.NewLine + "オリジナル");
		list.Add("君の人生は全部" + System.Environment.NewLine + "教科書に書いてあるのか？");
		list.Add("人生における大きな喜びは、" + System.Environment.NewLine + "君にはできないと世間が" + System.Environment.NewLine + "言うことをやること" + System.Environment.NewLine + "<color=#808040><size='12'>ウォルター・バジョット</size></color>");
		list.Add("金持ち喧嘩せず");
		list.Add("努力はスタート地点。" + System.Environment.NewLine + "努力しなければ、勝者どころか" + System.Environment.NewLine + "敗者にすらなれない。");
		list.Add("現在は過去の結果であり" + System.Environment.NewLine + "未来の原因である");
		// Index 53, stage 54, is empty again, so that stage gets no message.
		list.Add("");
		// Index 54, stage 55, is the last entry; any stage number above 55 falls outside the list
		// and gets an empty string.
		list.Add("これでおしまい。" + System.Environment.NewLine + "プレイ ありがとう！");
		jpList = list;
		// A new list is needed here: jpList now refers to the same object as list, so clearing and
		// refilling it would replace the Japanese messages too.
		list = new List<string>();
		// Same six empty leading slots as the Japanese list, keeping the indexes aligned.
		list.Add("");
		list.Add("");
		list.Add("");
		list.Add("");
		list.Add("");
		list.Add("");
		list.Add("Sci-Fi will become reality someday");
		list.Add("Is it hope that leads to the future?");
		list.Add("Creating and playing will be one.");
		list.Add("What we achieve inwardly" + System.Environment.NewLine + "will change outer reality" + System.Environment.NewLine + "<color=#808040><size='12'>Plutarchus</size></color>");
		list.Add("Sometimes the questions are complicated" + System.Environment.NewLine + " and the answers are simple." + System.Environment.NewLine + "<color=#808040><size='12'>Dr. Seuss</size></color>");
		list.Add("Tricks: Tap the hand icon" + System.Environment.NewLine + "seven times in succession," + System.Environment.NewLine + "then the share function will appear.");
		list.Add("The future is" + System.Environment.NewLine + "a similar figure of the past");
		list.Add("If life is infinite," + System.Environment.NewLine + "what would you like to do?");
		list.Add("If you do not change now," + System.Environment.NewLine + "you can not do anything" + System.Environment.NewLine + "you have postponed");
		list.Add("Even if you only do what you want to do," + System.Environment.NewLine + "the time of your life is not enough at all.");
		list.Add("Short life gets shorter by wasting time" + System.Environment.NewLine + "<color=#808040><size='12'>Samuel Johnson</size></color>");
		list.Add("Do it now?" + System.Environment.NewLine + "or do never?");
		list.Add("Better late than never");
		list.Add("It is free to aim for perfection," + System.Environment.NewLine + "but time is not free");
		list.Add("Done is better than perfect" + System.Environment.NewLine + "<color=#808040><size='12'>Mark Zuckerberg</size></color>");
		list.Add("70% is acceptable." + System.Environment.NewLine + "Speed drives out all problems.");
		list.Add("memento mori" + System.Environment.NewLine + "(Do not forget that " + System.Environment.NewLine + "I will surely die someday)");
		list.Add("Do you enjoy the job?" + System.Environment.NewLine + "Dale Dauten");
		list.Add("Engineers want to strive" + System.Environment.NewLine + "to be lazy.");
		list.Add("Do not go where the path may lead," + System.Environment.NewLine + "go instead where there is no path" + System.Environment.NewLine + "and leave a trail.<color=#808040><size='12'>Ralph Waldo Emerson</size></color>");
		list.Add("It’s never too late" + System.Environment.NewLine + "to be who you might have been." + System.Environment.NewLine + "<color=#808040><size='12'>George Eliot</size></color>");
		list.Add("If you can dream it," + System.Environment.NewLine + "you can do it." + System.Environment.NewLine + "<color=#808040><size='12'>Walt Disney</size></color>");
		list.Add("Where there is a will, " + System.Environment.NewLine + "there is a way.");
		list.Add("If you do whatever you like," + System.Environment.NewLine + " you do not have to work" + System.Environment.NewLine + "<color=#808040><size='12'>Confucius</size></color>");
		list.Add("Life is only once!");
		list.Add("It is just right" + System.Environment.NewLine + "to think the world a bit easier");
		list.Add("The world is a big playground");
		list.Add("Be optimistic！");
		list.Add("Everyone is not interested in others" + System.Environment.NewLine + "as much as you think");
		list.Add("Everyone is worried about their rashes" + System.Environment.NewLine + "rather than the surroundings");
		list.Add("Rather than regret not doing it," + System.Environment.NewLine + "do it and regret it");
		list.Add("Indecision is" + System.Environment.NewLine + "often worse than wrong action." + System.Environment.NewLine + "<color=#808040><size='12'>Henry Ford</size></color>");
		list.Add("Courage is the magic" + System.Environment.NewLine + "that turns dreams into reality.");
		list.Add("1 is far superior to 0");
		list.Add("Think different" + System.Environment.NewLine + System.Environment.NewLine + "<color=#808040><size='12'>Apple</size></color>");
		list.Add("Impossible is not a fact." + System.Environment.NewLine + "It’s an opinion." + System.Environment.NewLine + "<color=#808040><size='12'>Muhammad Ali</size></color>");
		list.Add("Do not ask people" + System.Environment.NewLine + "when making decisions.");
		list.Add("Do not challenge means" + System.Environment.NewLine + "a gradual decline");
		list.Add("Take one who needs" + System.Environment.NewLine + "courage if you get lost");
		list.Add("Only a hero can understand a hero");
		list.Add("What he thinks, he becomes." + System.Environment.NewLine + "<color=#808040><size='12'>Mahatma Gandhi</size></color>");
		list.Add("Let's be original" + System.Environment.NewLine + "without worrying about others");
		list.Add("Are all your life" + System.Environment.NewLine + "written in textbooks?");
		list.Add("The greatest pleasure in life" + System.Environment.NewLine + "is doing what people say" + System.Environment.NewLine + "you cannot do." + System.Environment.NewLine + "<color=#808040><size='12'>Walter Bagehot</size></color>");
		list.Add("The rich do not quarrel");
		list.Add("Effort is the starting point." + System.Environment.NewLine + "Without effort, You can not be a winner," + System.Environment.NewLine + "not even be a loser.");
		list.Add("Present is the result of the past," + System.Environment.NewLine + "and is the cause of the future");
		list.Add("");
		list.Add("It's Final Stage." + System.Environment.NewLine + "Thank You, Nice Play!");
		enList = list;
	}

    /// <summary>
    /// Maps a 1-based stage number to its message. Example: stageNo 7 reads index 6; stageNo 0, -3
    /// or 56 returns string.Empty without touching the list.
    /// </summary>
    public static string GetData(int stageNo)
    {
        // Only LanguageMode.Jp picks Japanese; every other mode falls back to the English list.
        var isJp = PlayData.LangMode == LanguageMode.Jp;
        var list = isJp == true ? jpList : enList;
        // Count is 55 for both lists, so valid numbers are 1 to 55; the check runs before indexing
        // so an out-of-range number never throws.
        if (stageNo <= 0 || list.Count < stageNo)
        {
            return string.Empty;
        }
		// stageNo - 1 converts to a 0-based index, which the check above keeps between 0 and Count
		// - 1.
		return list[stageNo - 1];
    }
}
