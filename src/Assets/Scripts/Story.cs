/*
 * Plays a scripted story screen. Each chapter's prologue or epilogue, or the manual, is a list of
 * page strings written in a small brace-tag markup. Update types each page out one character per
 * frame and runs the tags it meets: fades, name plate, title card, music and sound effects,
 * character sprites, monitor text, tutorial arrows, jump and screen shake, and the share panel. A
 * finished page waits for NextPage, which is called from outside this class, unless a {v} tag made
 * it advance on its own. Init or InitSettingManual must run before Start, which picks and edits
 * the page list and lays out the character slots. The mode field and its frame counter count form
 * a state machine shared by every step, and NextPage hands control back to MainManager once the
 * list runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Story : MonoBehaviour
{
	/// <summary>
	/// States of the Update state machine. play parses the current page, wait shows a blinking
	/// cursor until NextPage is called, and pause does nothing. Each fade state animates an overlay
	/// or a character's alpha and returns to play when it finishes.
	/// </summary>
	public enum Mode
	{
		play,
		pause,
		wait,
		fadein,
		fadeout,
		whiteFadein,
		whiteFadeout,
		charaFadein,
		charaFadeout,
		charaAllFadeout
	}
	
	/// <summary>
	/// Current state. Change it only through SetMode so that count goes back to zero, because every
	/// mode uses count == 0 to run its one-time setup.
	/// </summary>
	Mode mode;
	
	/// <summary>
	/// Frames since the last SetMode, incremented once at the end of each Update. The wait cursor
	/// swaps colour whenever it is a multiple of 20.
	/// </summary>
	int count=0;

	/// <summary>
	/// Stages of the share panel at an epilogue's end. It is NONE until a {s} tag sets LAST, and
	/// EpiLastNext sets NEXT, the only state in which NextPage may end an epiStory.
	/// </summary>
	const int EPI_MOVE_NONE = 0;
	const int EPI_MOVE_LAST = 1;
	const int EPI_MOVE_NEXT = 2;

	/// <summary>
	/// Page numbers that {o} tags pass to SetTutorial. Only some of them change the tutorial
	/// display; the rest leave the previous arrows in place.
	/// </summary>
	const int TUTORIAL_PAGE_0 = 0;
	const int TUTORIAL_PAGE_1 = 1;
	const int TUTORIAL_PAGE_2 = 2;
	const int TUTORIAL_PAGE_3 = 3;
	const int TUTORIAL_PAGE_4 = 4;
	const int TUTORIAL_PAGE_5 = 5;
	const int TUTORIAL_PAGE_6 = 6;
	const int TUTORIAL_PAGE_7 = 7;
	const int TUTORIAL_PAGE_8 = 8;
	const int TUTORIAL_PAGE_9 = 9;
	const int TUTORIAL_PAGE_10 = 10;
	const int TUTORIAL_PAGE_11 = 11;
	const int TUTORIAL_PAGE_12 = 12;
	const int TUTORIAL_PAGE_13 = 13;
	const int TUTORIAL_PAGE_14 = 14;
	const int TUTORIAL_PAGE_15 = 15;
	const int TUTORIAL_PAGE_16 = 16;
	const int TUTORIAL_PAGE_17 = 17;
	const int TUTORIAL_PAGE_18 = 18;

	/// <summary>
	/// Slot digits used by {b} tags. Values 0 to 5 address the Fsj0 to Fsj5 images, P_PLACE
	/// addresses the P image and STAFF_PLACE the Staff image. The tag parser reads the slot as a
	/// single character, so slots must stay below 10.
	/// </summary>
	const int FSJ_PLACE_0 = 0;
	const int FSJ_PLACE_1 = 1;
	const int FSJ_PLACE_2 = 2;
	const int FSJ_PLACE_3 = 3;
	const int FSJ_PLACE_4 = 4;
	const int FSJ_PLACE_5 = 5;
	const int P_PLACE = 7;
	const int STAFF_PLACE = 8;

	/// <summary>
	/// Singletons cached in Start. rs supplies the character sprites that {b} tags show by index.
	/// </summary>
	MainManager mm;
	ResourceSprite rs;

	/// <summary>
	/// One page list per chapter, indexed by chapter in Start. Each string is one page: plain text
	/// is typed out and brace tags are commands for Update. These are field initializers, so they
	/// can only call static members, which is why GetFsj, GetP and the place constants are static
	/// or const. Start edits the chapter 0 list in place.
	/// </summary>
	List<string>[] scenarioPrologueList = new List<string>[5]
	{
		new List<string>
		{
			"{t05}{q0}{f2}{u2}",
			
			"{t05}{f1}{q}{n}{f2}{r5}{v}",
			"{n}ＦＳＪ４８\n（エフエスジェー・フォーティエイト）",
			"{n}東京・富商寺（ふしょうじ）を拠点に活動する、飽元（あきもと）氏がプロデュースした『貢ぎに行けるアイドル』がコンセプトの女性アイドルグループ。",
			"{n}日本全国からオーディションを\n勝ち抜いた２４人の女の子たちが\n所属している。",
			"{n}「情熱の赤」「クールな青」の２種類の\n衣装を着こなすことから、\n２４人×衣装２種類で４８人の\nアイドルという意味を持っている。",
			"{n}デビュー曲「恋する百万石饅頭」は\nいきなりの大ヒット。\n初の単独コンサートもチケットが\n即完売するほどの大人気。",
			"{n}今、ＦＳＪ４８のファースト公演が\n開演しようとしている。",
			"{n}{f3}",
			
			"{n}"+GetP()+GetFsj(FSJ_PLACE_0,0)+GetFsj(FSJ_PLACE_1,3)+GetFsj(FSJ_PLACE_2,7)+GetFsj(FSJ_PLACE_3,12)+GetFsj(FSJ_PLACE_4,18)+"{f2}{v}",
			"{nバスケット亜衣}今日はＦＳＪ４８のファースト公演に\n来てくれてありがとう！{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n本城 舞美}こんなたくさんのファンに会えて幸せです。",
			"{n秋永 小百合}今まで普通の女の子だったのでに\nこんな舞台に立てるなんて夢みたいです。",
			"{n木白 更紗}私達にも知らされていないんですけど\n公演の最後に飽元プロデューサーから\n重大発表があるようなので、\n楽しみにしてくださいね。",
			"{n萌田 冷子}コンサートをみんなで一緒に楽しめるように\n私達のダンスのフォーメションを\n今から教えるので覚えてください！",
			"{nはじめに}{o"+TUTORIAL_PAGE_1+"}設定の「マニュアル」から、いつでも\n読み返せるので、長い文章を読むのが\n面倒な者は読み飛ばしてもいいですよ。\n[1/18]",
			"{n}ダンスのフォーメションの説明は以上です。\nそれでは、ファースト公演を一緒に\n楽しみましょう！",
			
			"{n}{f3}",
		},
		
		new List<string>
		{
			"{t05}{q1}{f2}{u2}",
			
			"{t05}{f1}{q}{n}"+GetP()+GetFsj(FSJ_PLACE_0,3)+GetFsj(FSJ_PLACE_1,4)+GetFsj(FSJ_PLACE_2,5)+GetFsj(FSJ_PLACE_3,6)+"{f2}{r5}{v}",
			"{n本城 舞美}今日はＦＳＪ４８の握手会に\n来てくれてありがとうございます。",
			"{n本城 舞美}今日のＭＣはチームＳが\n担当させていただきますので、\nよろしくお願いします。",
			"{n小池 まお}まおもみんなと握手できるの、\nすっごく楽しみだったよ～\n１０回は並んでね！",
			"{n西山 叶梨}コンサート後は握手会になるので、\n握手したいメンバーのいるレーンに\n並んでくださいね～",
			"{n成瀬 すず}握手会の後もトークコーナーがあるので\n終わっても帰らずに\nステージに集まってくださいね。",
			
			"{n}{f3}",
		},
		
		new List<string>
		{
			"{t05}{q2}{f2}{u2}",
			
			"{t05}{f1}{q}{n}"+GetP()+GetFsj(FSJ_PLACE_0,7)+GetFsj(FSJ_PLACE_1,8)+GetFsj(FSJ_PLACE_2,9)+GetFsj(FSJ_PLACE_3,10)+GetFsj(FSJ_PLACE_4,11)+"{f2}{r5}{v}",
			"{n秋永 小百合}今日はＦＳＪ４８総選挙の\n中間発表に来てくれてありがとう！",
			"{n秋永 小百合}今日のＭＣはチームＪが\n担当させていただきますので、\nよろしくお願いします。",
			"{n高坂 乙心}センターは無理でも、\nシングル選抜に入りたいなー",
			"{n奈良崎 未来}いい順位をいただけますと嬉しいです！",
			"{n市井 ニコ}ドキドキで楽しみ！",
			"{n杉崎 詩織}中間発表前にまずはミニライブを\nやりますので楽しんでくださいね～",
			
			"{n}{f3}",
		},
		
		new List<string>
		{
			"{t05}{q3}{f2}{u2}",
			
			"{t05}{f1}{q}{n}"+GetP()+GetFsj(FSJ_PLACE_0,12)+GetFsj(FSJ_PLACE_1,13)+GetFsj(FSJ_PLACE_2,14)+GetFsj(FSJ_PLACE_3,15)+GetFsj(FSJ_PLACE_4,16)+GetFsj(FSJ_PLACE_5,17)+"{f2}{r5}{v}",
			"{n木白 更紗}今日はＦＳＪ４８のセカンド公演に\n来てくれてありがとうございます。",
			"{n前川 美憂}今日のＭＣはチーム４が\n担当させていただきますので、\nよろしくお願いします。",
			"{n南 美音}ファースト公演を\nこの前やったばかりなのに、\nもうセカンド公演だなんて\nすごいよね～",
			"{n梅田 にいな}これもファンのみなさんが\n応援してくれるおかげですね！",
			"{n牧野 楓花}だけど、新曲の「ベビーローション\n第二章」の歌詞と振付を\n覚えるのがつらかったよー",
			"{n松原 環奈}いい感じにアレンジした名曲なので\nみなさんも一緒にノッてくださいね！",
			
			"{n}{f3}",
		},
		
		new List<string>
		{
			"{t05}{q4}{f2}{u2}",
			
			"{t05}{f1}{q}{n}"+GetP()+GetFsj(FSJ_PLACE_0,18)+GetFsj(FSJ_PLACE_1,19)+GetFsj(FSJ_PLACE_2,20)+GetFsj(FSJ_PLACE_3,21)+GetFsj(FSJ_PLACE_4,22)+GetFsj(FSJ_PLACE_5,23)+"{f2}{r5}{v}",
			"{n萌田 冷子}今日はＦＳＪ４８総選挙の\n最終投票と開票に来てくれて\nありがとうございます。",
			"{n萌田 冷子}今日のＭＣはチーム８が\n担当させていただきますので、\nよろしくお願いします。",
			"{n大沢 亜依李}ＦＳＪ４８の頂点からの\n景色を見たいので、\n私の背中を押してください！",
			"{n瀬戸 ツバサ}昨夜からずっと緊張していて\n全然寝れませんでした～",
			"{n橋本 柚月}私も緊張で食欲がなくて、\nランチはお弁当１個しか\n食べられませんでした！",
			"{n日比野 きい}最終投票の締切まで\nまだ時間がありますので、\n最後まで応援よろしくお願いします！",
			"{n星野 ななこ}最終投票後、開票の集計作業中に\nミニライブをやるので、\n楽しんでくださいね！",
			"{n飽元Ｐ}えー、ここでみなさまに投票前最後の\n耳寄りなお知らせです！",
			"{n飽元Ｐ}売店で販売しているグッズを買うと\n１品につき、投票券が\nなんと５０枚付いてきます！",
			"{n飽元Ｐ}さらに、卒業したメンバーのグッズなら、\n投票券が２００枚も付いてます！",
			"{n飽元Ｐ}この機会をお見逃しなく！！",
			
			"{n}{f3}",
		},
	};
	
	/// <summary>
	/// Epilogue pages per chapter. Each list ends with a page holding a {s} tag, which raises the
	/// share panel and sets epiMove, so the story only closes after EpiLastNext. The {q} and {s}
	/// digits in that page match the chapter index.
	/// </summary>
	List<string>[] scenarioEpilogueList = new List<string>[5]
	{
		new List<string>
		{
			"{t05}{f1}{q}{n}"+GetFsj(FSJ_PLACE_0,0)+GetFsj(FSJ_PLACE_1,1)+GetFsj(FSJ_PLACE_2,2)+"{f2}{r5}{v}",
			"{n桜井 穂香}今日のＭＣはチームＦが担当します。\n最後の曲が終わったけど、\n今日の公演は楽しんでもらえましたか？",
			"{nファン}{!}うぉぉぉぉー！{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n水川 セアラ}うれしい～。\n私もすっごい楽しかったよ！",
			"{nバスケット亜衣}みなさんお待ちかねの\n重大発表の時間になりましたよ。\nそれでは、飽元プロデューサーに\n登場してもらいましょう！",
			"{n}"+GetPFade()+"{v}",
			"{n飽元Ｐ}プロデューサーの飽元です。\nそれでは重大発表をしますので、\nステージ中央の大型ビジョンに\nご注目してください。",
			"{n}{lＦＳＪ４８\n総選挙開催}{u"+SoundManager.se.SE_STORY_DISPLAY_VISION+"}",
			"{nファン}{!}うぉぉぉぉー！{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n飽元Ｐ}センターの座と選抜メンバーを\nみなさんの投票で決めたいと思います。",
			"{n飽元Ｐ}今後発売するＣＤに\n投票券１枚が付いています。\n制限はありませんので一人で\n何票投票してもらっても構いません。",
			"{nバスケット 亜衣}わたし、センターになりたいから、\n投票よろしくね～",
			"{nスタッフ}"+GetStaff()+"（イベント中に申し訳ありませんが\n緊急事態です。）",
			"{nスタッフ}（明日のスポーツ新聞に、\nバスケット亜衣の未成年喫煙が\n掲載されるようです。）",
			"{n飽元Ｐ}{j}（な、なんだって！）",
			"{nスタッフ}（しかも、チームＦの他のメンバーも\nスクープ写真を撮られたという情報が\n入っています。）",
			"{n飽元Ｐ}（こんな不祥事が出たまま\nアイドル活動を続けたら、\nファンが離れてしまう・・・）",
			"{n飽元Ｐ}（ええいっ！\n私のＦＳＪ４８を\n守るためにはこうするしかない！）",
			"{n飽元Ｐ}"+GetStaff(false)+"えー、もう１つ、重大発表があります。\n大型ビジョンをご覧ください！",
			"{n}{lチームＦ\n全員卒業}{u"+SoundManager.se.SE_STORY_DISPLAY_VISION+"}",
			"{nファン}{!}えぇぇぇ～！",
			"{nチームＦ}・・・・・・",
			"{nバスケット亜衣}大好きなＦＳＪ４８だったけど\n新しい夢のために、今日で卒業します。\n（聞いてないんだけど・・・）",
			"{n水川 セアラ}演劇の留学をするため\nＦＳＪ４８を卒業します。\n（飽元プロデューサーに逆らえないし、\nしょうがないか・・・）",
			"{n桜井 穂香}学業を優先するため、\nＦＳＪ４８を卒業します。\n（あの件、バレちゃった？）",
			"{n}{#}{v}",
			"{nファン}うわぁぁぁぁー\n辞めないでー！",
			"{nファン}推しメンが卒業したら\nこれからどうすればいいんだー！",
			"{n飽元Ｐ}えー、みなさまにお知らせです。\n総選挙を開催する前に、\n次回は握手会を開催します。",
			"{n飽元Ｐ}来週発売のＣＤ「カンニングゲット」に\n投票券と握手券が１枚入っています。\nしかも、握手券は３枚で、\n総選挙の投票券１票になります。",
			"{n飽元Ｐ}卒業メンバーのファンだった人は\n新しい推しメンを見つけて\n応援してあげてください！",
			"{n}{r}{c}\n第２幕へ続く\n\n残るメンバー：２１人",
			
			"{n}{r}{f3}{q0}{f2}{t05}{s0}{u3}",
		},
		
		new List<string>
		{
			"{t05}{f1}{q}{n}"+GetP()+"{f2}{r5}{v}",
			"{nファン}　ざわ…　　ざわ…　　ざわ…\n　　　ざわ…　　ざわ…\nざわ…　　ざわ…　　ざわ…",
			"{nファン}（なあ、本城舞美のシイッター見たか？）",
			"{nファン}（裏アカウントと間違えて\nつぶやいたやつだよな？\nあんな風に思ってたなんて\nショックだわ・・・）",
			"{nファン}（オレ、舞美ちゃんの握手券を\n１００枚買って応援してたのに、\nキモい財布と思われていたなんて・・・）",
			"{n本城 舞美}"+GetFsj(FSJ_PLACE_0,3)+GetFsj(FSJ_PLACE_1,4)+GetFsj(FSJ_PLACE_2,5)+GetFsj(FSJ_PLACE_3,6)+"今日は握手会に参加してくれて\nありがとうございました。\nまず、みなさんに言って\nおきたいことがあります。",
			"{n本城 舞美}シイッターのつぶやきは\n私じゃないです！\n誰かに乗っ取られてしまったので、\nスタッフさんと対応を検討中です。",
			"{nファン}（キモいサイフ呼ばわりして\n謝罪はなしかよ！）",
			"{nファン}（乗っ取りのせいにして\n逃げきれると思ってるのかよ。）",
			"{nファン}（乗っ取りは犯罪なんだから、\n検討じゃなくて、警察に届けろよ！）",
			"{nスタッフ}"+GetStaff()+"（明日のスポーツ新聞に、\n本城舞美の乗っ取り騒動が\n掲載されるようです。）",
			"{n飽元Ｐ}{j}（な、なんだって！）",
			"{nスタッフ}（しかも、チームＳの他のメンバーも\nスクープ写真を撮られたという情報が\n入っています。）",
			"{n飽元Ｐ}（またしても・・・\n私のＦＳＪ４８を守るためには\nこうするしかない！）",
			"{n飽元Ｐ}"+GetStaff(false)+"えー、急ではありますが\n重大発表があります。\n大型ビジョンをご覧ください！",
			"{n}{lチームＳ\n全員卒業}{u"+SoundManager.se.SE_STORY_DISPLAY_VISION+"}",
			"{nファン}{!}えぇぇぇー！",
			"{nチームＳ}・・・・・・",
			"{n本城 舞美}乗っ取りされたショックで\n休養するために卒業します。\n（シイッターのせいでクビか・・・）",
			"{n小池 まお}喉の調子が悪いので\n休養するために卒業します。\n（あの件、バレちゃった？）",
			"{n西山 叶梨}体調不良で\n休養するため卒業します。\n（飽元プロデューサーに逆らえないし、\nしょうがないか・・・）",
			"{n成瀬 すず}新しい夢を実現するために卒業します。\n（ついにクビになったか。）",
			"{n}{#}{v}",
			"{nファン}うわぁぁぁぁー\n辞めないでー！",
			"{nファン}お金をつぎ込んだのに\n卒業したメンバーに投票した分は\nどうなるんだー！",
			"{n飽元Ｐ}次回は総選挙の中間発表会を開催します。",
			"{n飽元Ｐ}投票券の入った新曲のＣＤ「ベビーローション」を買って、残りのメンバーの中から\nみなさんの推しメンに投票して\n応援してあげてください！",
			"{n}{r}{c}\n第３幕へ続く\n\n残るメンバー：１７人",
			
			"{n}{r}{f3}{q1}{f2}{t05}{s1}{u3}",
		},
		
		new List<string>
		{
			"{t05}{f1}{q}{n}"+GetP()+"{f2}{r5}{v}",
			"{n飽元Ｐ}それでは総選挙の中間発表を\nさせていただきます。",
			"{n飽元Ｐ}{l第３位}まずは第３位！{u"+SoundManager.se.SE_STORY_DISPLAY_VISION+"}",
			"{n飽元Ｐ}" + "萌田 冷子（もえだ れいこ）" + GetFsjFade(FSJ_PLACE_1, 18) + "{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n萌田 冷子}１位を目指しているので悔しいです。\n最後までよろしくお願いします！",
			"{n飽元Ｐ}{l第２位}" + GetFsj(FSJ_PLACE_1, -1) + "続いて第２位！{u"+SoundManager.se.SE_STORY_DISPLAY_VISION+"}",
			"{n飽元Ｐ}" + "木白 更紗（きじろ さらさ）" + GetFsjFade(FSJ_PLACE_1, 12) + "{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n木白 更紗}中間発表２位ということで\nとてもうれしいです！",
			"{n飽元Ｐ}{l第１位}" + GetFsj(FSJ_PLACE_1, -1) + "そしては第１位！{u"+SoundManager.se.SE_STORY_DISPLAY_VISION+"}",
			"{n飽元Ｐ}" + "秋永 小百合（あきなが さゆり）" + GetFsjFade(FSJ_PLACE_1, 7) + "",
			"{nファン}　ざわ…　　ざわ…　　ざわ…\n　　　ざわ…　　ざわ…\nざわ…　　ざわ…　　ざわ…",
			"{nファン}（最新のネット記事を見たか？）",
			"{nファン}（秋永小百合のお泊り報道だろ？\n相手は出版社の業界人だってマジかよ。）",
			"{n秋永 小百合}私に投票してくれて\nありがとうございます。\n中間発表１位で感激しています！",
			"{n秋永 小百合}もうご存知の方も\nいらっしゃると思いますが、\n明日発売のスポーツ新聞に\n私の記事が掲載されます。",
			"{n秋永 小百合}事実じゃないことが多くて驚いていますが\n相手は仕事で知り合った方でなく、\n悩んで煮詰まっていたとき、\nナンパされて、お食事に行きました。",
			"{n秋永 小百合}男女の仲ではありません。\nマンガやアニメの趣味の話をしてました。\n飲み慣れていないお酒で酔ってたし、\n偽名を使っていました。",
			"{n秋永 小百合}軽率なことをしたと後悔しています。\nみなさまにご迷惑をおかけしたことを\n深くお詫びします。",
			"{nファン}（業界人なのに、\n秋永小百合を知らないわけないだろ！）",
			"{nファン}（飲み慣れてないお酒って、\nそもそも未成年じゃなかったっけ？）",
			"{nスタッフ}"+GetStaff()+"（打ち合わせと違う言い訳をしたせいで、\n炎上しますよ、これ！）",
			"{nスタッフ}（しかも、チームＪの他のメンバーも\nスクープ写真を撮られたという\n情報が入っています。）",
			"{n飽元Ｐ}{j}（な、なんだって！）",
			"{n飽元Ｐ}（またしても・・・\n私のＦＳＪ４８を守るためには\nこうするしかない！）",
			"{n飽元Ｐ}"+GetStaff(false)+GetFsj(FSJ_PLACE_0,8)+GetFsj(FSJ_PLACE_2,9)+GetFsj(FSJ_PLACE_3,10)+GetFsj(FSJ_PLACE_4,11)+"えー、急ではありますが\n重大発表があります。\n大型ビジョンをご覧ください！",			
			"{n}{lチームＪ\n全員卒業}{u"+SoundManager.se.SE_STORY_DISPLAY_VISION+"}",
			"{nファン}{!}えぇぇぇー！",
			"{nチームＪ} ・・・・・・",
			"{n秋永 小百合}一身上の都合により卒業します。\n（うまく言い逃れできたのに\n結局クビかよ・・・）",
			"{n市井 ニコ}体調不良で\n休養するため卒業します。\n（飽元プロデューサーは怖いし、\nしょうがないか・・・）",
			"{n奈良崎 未来}歌の留学をするため卒業します。\n（アイツのせいだ・・・）",
			"{n杉崎 詩織}新しいことにチャレンジしたいので\n卒業します。\n（あの件、バレちゃった？）",
			"{n高坂 乙心}学業を優先するため卒業します。\n（アイツのせいだ・・・）",
			"{n}{#}{v}",
			"{nファン}うわぁぁぁぁー\n辞めないでー！",
			"{nファン}お金をつぎ込んだのに\n卒業したメンバーに投票した分は\nどうなるんだー！",
			"{n飽元Ｐ}次回は総選挙前の\nセカンド公演を開催します。",
			"{n飽元Ｐ}中間発表第１位の秋永小百合をはじめ、\n卒業したメンバーに投票したみなさんは\n新しい推しメンを見つけて\n応援してあげてください。",
			"{n飽元Ｐ}来週発売するＣＤ\n「ベビーローション\u3000第二章」を買うと\n投票券がなんと２枚入っていますので\nこの機会をお見逃しなく！",
			"{n}{r}{c}\n第４幕へ続く\n\n残るメンバー：１２人",
			
			"{n}{r}{f3}{q2}{f2}{t05}{s2}{u3}",
		},
		
		new List<string>
		{
			"{t05}{f1}{q}{n}"+GetP()+GetFsj(FSJ_PLACE_0,12)+GetFsj(FSJ_PLACE_1,13)+GetFsj(FSJ_PLACE_2,14)+GetFsj(FSJ_PLACE_3,15)+GetFsj(FSJ_PLACE_4,16)+GetFsj(FSJ_PLACE_5,17)+"{f2}{r5}{v}",
			"{nファン}　ざわ…　　ざわ…　　ざわ…\n　　　ざわ…　　ざわ…\nざわ…　　ざわ…　　ざわ…",
			"{nファン}（木白更紗の熱愛報道を見たか？\n相手はジョニーズの足腰だろ？\nまたアイツかよ！）",
			"{nファン}（裏切られた。\n清純派だと信じていたのに・・・）",
			"{n木白 更紗}セカンド公演に来てくれて\nありがとうございました。\nみなさんに応援してもらえて\nわたし、泣きそうです。",
			"{nファン}（ネット記事が話題になっているのに\n完全スルーかよ。）",
			"{nファン}（泣きたいのはファンの方だろ！）",
			"{nスタッフ}"+GetStaff()+"（明日のスポーツ新聞に、\n木白更紗の熱愛が掲載されるようです。）",
			"{nスタッフ}（しかも、チーム４の他のメンバーも\nスクープ写真を撮られたという\n情報が入っています。）",
			"{n飽元Ｐ}{j}（な、なんだって！）",
			"{n飽元Ｐ}（またしても・・・\n私のＦＳＪ４８を守るためには\nこうするしかない！）",
			"{n飽元Ｐ}"+GetStaff(false)+"えー、急ではありますが\n重大発表があります。\n大型ビジョンをご覧ください！",			
			"{n}{lチーム４\n全員卒業}{u"+SoundManager.se.SE_STORY_DISPLAY_VISION+"}",
			"{nファン}{!}えぇぇぇー！",
			"{nチーム４}・・・・・・",
			"{n木白 更紗}体調不良で\n休養するため卒業します。\n（熱愛がバレちゃーしょうがない。）",
			"{n前川 美憂}体調不良で\n休養するため卒業します。\n（あんなことでクビなんだ。）",
			"{n南 美音}けじめをつけるために卒業します。\n（謝罪したてもダメだったか・・・）",
			"{n牧野 楓花}学業を優先するため卒業します。\n（アイツのせいだ・・・）",
			"{n梅田 にいな}一身上の都合により卒業します。\n（飽元プロデューサーに逆らえないし、\nしょうがないか・・・）",
			"{n松原 環奈}語学の留学をするため卒業します。\n（あの件、バレちゃった？）",
			"{n}{#}{v}",
			"{nファン}うわぁぁぁぁー\n辞めないでー！",
			"{nファン}お金をつぎ込んだのに\n卒業したメンバーに投票した分は\nどうなるんだー！",
			"{n飽元Ｐ}次回はついに総選挙の開票です。",
			"{n飽元Ｐ}卒業したメンバーに投票したみなさんは\n新しい推しメンを見つけて\n応援してあげてください。",
			"{n飽元Ｐ}来週発売するＣＤ「ベビーローション\u3000\nオルゴールＶｅｒ」を買うと\n投票券がなんと１０枚も入っていますので\nこの機会をお見逃しなく！",
			"{n}{r}{c}\n第５幕へ続く\n\n残るメンバー：６人",
			
			"{n}{r}{f3}{q3}{f2}{t05}{s3}{u3}",
		},
		
		new List<string>
		{
			"{t05}{f1}{q}{n}"+GetP()+"{f2}{r5}{v}",
			"{n飽元Ｐ}それではＦＳＪ４８総選挙の\n開票をさせていただきます。\n呼ばれたメンバーはステージに\n上がってください。",
			"{n飽元Ｐ}{l第６位}まずは第６位！{u"+SoundManager.se.SE_STORY_DRUMROLL+"}",
			"{n飽元Ｐ}" + "橋本 柚月（はしもと ゆずき）" + GetFsjFade(FSJ_PLACE_1, 21) + "{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n橋本 柚月}今回の総選挙は上位になる自信が\nなかったので「神６」に\n入れてうれしいです！",
			"{n飽元Ｐ}{l第５位}" + GetFsj(FSJ_PLACE_1, -1) + "第５位！{u"+SoundManager.se.SE_STORY_DRUMROLL+"}",
			"{n飽元Ｐ}" + "星野 ななこ（ほしの ななこ）" + GetFsjFade(FSJ_PLACE_1, 23) + "{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n星野 ななこ}飽元Ｐが得票はゼニだと言っていましたが、\n私もゼニだと思っています。\nみなさんとゼニの絆を深められて幸せです！",
			"{n飽元Ｐ}{l第４位}" + GetFsj(FSJ_PLACE_1, -1) + "第４位！{u"+SoundManager.se.SE_STORY_DRUMROLL+"}",
			"{n飽元Ｐ}" + "日比野 きい（ひびの きい）" + GetFsjFade(FSJ_PLACE_1, 22) + "{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n日比野 きい}私のことを応援してくれる人に\n感謝したいです。\nこれからもみなさんに恩返しを\nしていきたいです。",
			"{n飽元Ｐ}{l第３位}" + GetFsj(FSJ_PLACE_1, -1) + "第３位！{u"+SoundManager.se.SE_STORY_DRUMROLL+"}",
			"{n飽元Ｐ}" + "瀬戸 ツバサ（せと つばさ）" + GetFsjFade(FSJ_PLACE_1, 20) + "{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n瀬戸 ツバサ}私、瀬戸ツバサは卒業します！\n・・・ってことは言いませ～ん。",
			"{n飽元Ｐ}{l第２位}" + GetFsj(FSJ_PLACE_1, -1) + "第２位！{u"+SoundManager.se.SE_STORY_DRUMROLL+"}",
			"{n飽元Ｐ}" + "大沢 亜依李（おおさわ あいり）" + GetFsjFade(FSJ_PLACE_1, 19) + "{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n大沢亜 依李}…正直、少し悔しいです。\nでも、悔しい力で成長できると\n思うので、私に負けたメンバーも\nぶっ殺すつもりで来てください！",
			"{n飽元Ｐ}{l第１位}" + GetFsj(FSJ_PLACE_1, -1) + "そしては第１位！{u"+SoundManager.se.SE_STORY_DRUMROLL+"}",
			"{n飽元Ｐ}" + "萌田 冷子（もえだ れいこ）" + GetFsjFade(FSJ_PLACE_1, 18) + "{u"+SoundManager.se.SE_STORY_CHEER+"}",
			"{n萌田 冷子}私を１位にしてくれて\nありがとうございました！",
			"{nファン}　ざわ…　　ざわ…　　ざわ…\n　　　ざわ…　　ざわ…\nざわ…　　ざわ…　　ざわ…",
			"{nファン}（萌田冷子の合コン泥酔の\nネット記事を見たか？）",
			"{nファン}（泥酔してお姫様抱っこ\nされてたやつだろ？\nファンが必死で投票していたと\nいうのに合コンかよ・・・）",
			"{n萌田 冷子}そして・・・\n一部報道で書かれていますが、\n私のことは嫌いでもＦＳＪ４８のことは\n嫌いにならないでください！",
			"{nファン}（お前のことしか嫌いにならねえよ！）",
			"{nファン}（・・・と思ったけど、\nこれだけ不祥事が続くと\nＦＳＪ４８を応援してるのが\nバカらしくなるような・・・）",
			"{nファン}　ざわ…　　ざわ…　　ざわ…\n　　　ざわ…　　ざわ…\nざわ…　　ざわ…　　ざわ…",
			"{nスタッフ}"+GetStaff()+"（明日のスポーツ新聞に、\n萌田冷子の合コン泥酔が\n掲載されるようです。）",
			"{nスタッフ}（しかも、チーム８の他のメンバーも\nスクープ写真を撮られたという\n情報が入っています。）",
			"{n飽元Ｐ}{j}（な、なんだって！）",
			"{n飽元Ｐ}（な、なんなんだ、\nこの不祥事アイドルグループは・・・）",
			"{n飽元Ｐ}（ええいっ！\n私のＦＳＪ４８を守るために、\nこうするしかない！）",
			"{n飽元Ｐ}"+GetStaff(false)+GetFsj(FSJ_PLACE_0,19)+GetFsj(FSJ_PLACE_2,20)+GetFsj(FSJ_PLACE_3,21)+GetFsj(FSJ_PLACE_4,22)+GetFsj(FSJ_PLACE_5,23)+"えー、今のは開票の予行演習でしたので\nこれから重大発表をします。\n大型ビジョンをご覧ください！",			
			"{n}{lチーム８\n全員卒業}{u"+SoundManager.se.SE_STORY_DISPLAY_VISION+"}",
			"{nファン}{!}えぇぇぇー！",
			"{nチーム８}・・・・・・",
			"{n萌田 冷子}体調不良で\n休養するため卒業します。\n（泥酔お姫さまを撮られたのは\nまずかったかな・・・）",
			"{n大沢 亜依李}新しい夢を実現するため\n卒業します。\n（チッ、しくじったか・・・）",
			"{n瀬戸 ツバサ}一身上の都合により卒業します。\n（飽元プロデューサーに逆らえないし、\nしょうがないか・・・）",
			"{n橋本 柚月}学業を優先するため卒業します。\n（アイツのせいだ・・・）",
			"{n日比野 きい}体調不良で\n休養するため卒業します。\n（あんなことでクビなんだ。）",
			"{n星野 ななこ}語学の留学をするため卒業します。\n（あの件、バレちゃった？）",
			"{n}{#}{v}",
			"{nファン}うわぁぁぁぁー\n有り金を全部つぎ込んだんだから\n辞めないでー！",
			"{n飽元Ｐ}{l本当の\n開票発表}それでは改めまして、\nＦＳＪ４８総選挙の開票発表をします。\n大型ビジョンにご注目ください。",
			"{nファン}"+GetP(false)+"（えっ？\nメンバー全員卒業して\n誰もいないじゃないか？）",
			"{n}{l第１位}ＦＳＪ４８\u3000総選挙\n栄光の第１位は・・・{u"+SoundManager.se.SE_STORY_DRUMROLL+"}",
			"{n飽元Ｐ}{l第１位\n飽元 康子}" + GetFsjFade(FSJ_PLACE_1, 101) + "飽元 康子（あきもと やすこ）{u"+SoundManager.se.SE_STORY_DISPLAY_VISION+"}",
			"{nファン}・・・・・・",
			"{n飽元 康子}ＦＳＪ４８\u3000第２期メンバーの\n飽元康子です。\n他にメンバーがいないので、\n不戦勝で私が第１位になりました。",
			"{n飽元 康子}ちなみに、総選挙は成立しているため\n払い戻しはできませんのであしからず。",
			"{n飽元 康子}次回は第３期メンバー募集の\nオーディションをやるので、\n引き続き応援してくださいね！",
			"{nファン}・・・・・・",
			"{n}この後、怒り狂ったファンが\n暴徒と化して\n飽元Ｐが袋叩きにあったのは\n言うまでもない。",
			"{n}こうして、\n不祥事アイドルこと「ＦＳＪ４８」は\n伝説となったのであった。",
			"{n}{c}\n不祥事アイドル\u3000ＦＳＪ４８\n\n[おわり]",
			
			"{n}{r}{f3}{q4}{f2}{t05}{s4}{u3}",
		},
	};
	/// <summary>
	/// Closing pages that Start inserts before the final page of the last chapter's epilogue, only
	/// on round 0.
	/// </summary>
	List<string> scenarioLastList = new List<string>
	{
		"{nニクキュー}ゲームを最後までプレイしていただき、\nありがとうございました！(=^・ω・^=)",
		"{nニクキュー}ストーリーは完結しましたが、\n２周目以降もプレイできますので\n不祥事のコンプリートを目指して\nがんばってください！",
	};
	
	/// <summary>
	/// Manual pages; each numbered page carries an {o} tag for its tutorial step. In manual mode
	/// Start uses this list as the whole script. On the first proStory round of chapter 0, Start
	/// strips its first page and its last two pages (the title and the two credit pages) and
	/// splices the rest into the prologue.
	/// </summary>
	List<string> scenarioTutorialList = new List<string>
	{
		"{nマニュアル}{o"+TUTORIAL_PAGE_1+"}{c}ＦＳＪ４８\n～ダンスレッスンマニュアル～\n\n[1/18]",
		"{n何をするゲーム？}{o"+TUTORIAL_PAGE_2+"}ステージの「花道」から登場する\nメンバーを看板の指示通りに仕分ける\n放置系のフリックゲームです。\n[2/18]",
		"{nどんな操作？}{o"+TUTORIAL_PAGE_3+"}花道は操作しなくても自動で\n動いているけど、速度がゆっくりなので\nなかなかメンバーは出現しません。\n[3/18]",
		"{nどんな操作？}{o"+TUTORIAL_PAGE_4+"}花道を下方向へ小刻みに何度も\nフリック（画面をさっとはじく）する\nと加速させて早く動かすことができます。\n[4/18]",
		"{nどんな操作？}{o"+TUTORIAL_PAGE_5+"}しばらくすると速度が落ちるので\n再びフリックすると速度を上げられます。\n次に・・・\n[5/18]",
		"{nどんな操作？}{o"+TUTORIAL_PAGE_6+"}メンバーが出現したら、看板の仕分け\nルールに合わせて左右方向のどちらかに\nフリックすると仕分けすることができます。\n[6/18]",
		"{n仕分けルール}{o"+TUTORIAL_PAGE_7+"}「赤と青の衣装：２種類」\n「メンバー：２４種類」の違いがあり、\n看板の絵によって指定されています。\n[7/18]",
		"{n仕分けルール}{o"+TUTORIAL_PAGE_8+"}仕分けルールは、飽元プロデューサーの\n気分次第。通常は「赤と青」だけですが、フィーバータイムになると変わります。\n[8/18]",
		"{nゼニ（お金）}{o"+TUTORIAL_PAGE_9+"}正しく仕分けるとゼニが獲得できます。\n連続で仕分け成功すると「コンボ」に\nなり、獲得できるゼニがアップします。\n[9/18]",
		"{nゴンドラの仕分け}{o"+TUTORIAL_PAGE_10+"}仕分けなかったメンバーは下にある\n「ゴンドラ」に入り、スワイプ（画面をなぞる）だけで自動で仕分けができます。\n[10/18]",
		"{nゴンドラの仕分け}{o"+TUTORIAL_PAGE_11+"}ただし、ゴンドラからの仕分けはゼニは\n獲得できますがコンボ対象外で、ゴンドラが\n満杯になると花道は非常停止します。\n[11/18]",
		"{nクリアするには？}{o"+TUTORIAL_PAGE_12+"}各章ごとに、クリアするまでの距離が\n決まっていて、「０km」になるまで\n花道を動かすと章クリアになります。\n[12/18]",
		"{nバージョンアップ}{o"+TUTORIAL_PAGE_13+"}ステージを「バージョンアップ」すると\n花道の基本性能をアップすることができ、\nゼニは消費するが効率がアップします。\n[13/18]",
		"{nフィーバーセール}{o"+TUTORIAL_PAGE_14+"}シェアや動画閲覧するとフィーバーになり\n一定時間、メンバーが大量出現します。\n仕分けに集中してコンボを狙ってね！\n[14/18]",
		"{nカメラマン}{o"+TUTORIAL_PAGE_15+"}たまに出現する「カメラマン」はタップする\nとスクープ記事を見ることができます。\nコンプリートを目指すと楽しいかも？\n[15/18]",
		"{n最後に}{o"+TUTORIAL_PAGE_16+"}放置系なのに忙しいと感じているかも\nしれませんが、遊び方は「アクション重視」\nと「放置重視」の好きな方を選べます。\n[16/18]",
		"{nアクション重視}{o"+TUTORIAL_PAGE_17+"}腕が疲れても、黙々とストイックに\n花道をひたすらフリック！バージョンアップは「照明」「技術」優先に。\n[17/18]",
		"{n放置重視}{o"+TUTORIAL_PAGE_18+"}仕分けたらアプリ終了して一定時間放置し、\n溜まった頃に仕分けしてまた放置。バージョンアップは「美術」「照明」を優先に。\n[18/18]",
		"{nサウンド協力}{c}(C)DOVA-SYNDROME\n(C)効果音ラボ\n(C)くらげ工匠",
		"{n企画・制作}{c}\n株式会社ニクキュー",
	};
	
	/// <summary>
	/// The pages being played. This is one of the lists above, held by reference, so edits made in
	/// Start also change that field's list.
	/// </summary>
	List<string> scenarioList;
	
	int chapter;
	/// <summary>
	/// epilogue and manual choose the script in Start; manual takes precedence over epilogue.
	/// </summary>
	bool epilogue;
	bool manual;
	/// <summary>
	/// scenarioPage is the index of the current page, and scenarioIndex is the next character to
	/// read within it. PlayScenario resets scenarioIndex to zero.
	/// </summary>
	int scenarioPage;
	int scenarioIndex;
	/// <summary>
	/// Seconds left before parsing resumes, set by a {t} tag. For example, {t05} gives 05 / 10 =
	/// 0.5 seconds.
	/// </summary>
	float stopTime;
	
	/// <summary>
	/// Text and image widgets under UI, found by path in Start.
	/// </summary>
	GameObject frame;
	GameObject plate;
	GameObject pic;
	GameObject fade;
	
	GameObject frameBack;
	GameObject plateBack;
	
	GameObject title;
	GameObject share;
	GameObject shareBack;
	
	GameObject requestReview;
	/// <summary>
	/// Records that the review request has been shown once, so the next EpiLastNext proceeds
	/// instead of showing it again.
	/// </summary>
	bool reviewFlag = false;

	GameObject character;
	GameObject background;
	
	GameObject skip;
	
	GameObject tutorial;
	
	GameObject monitor;

	GameObject cursor;
	Image cursorImage;

	/// <summary>
	/// allFlag, set by PlayAll, makes Update parse the rest of the current page in one frame;
	/// reaching the page end clears it. nonStopFlag, set by {v}, makes the page end call NextPage
	/// instead of waiting.
	/// </summary>
	bool allFlag;
	bool nonStopFlag;
	int epiMove;
	/// <summary>
	/// The slot that the next charaFadein or charaFadeout animates: 0 to 5 for an Fsj image, or -1
	/// for P.
	/// </summary>
	int charaPlace;

	void Start ()
	{
		mm = MainManager.Instance;
		rs = ResourceSprite.Instance;
		
		transform.FindChild("UI").GetComponent<Canvas>().worldCamera = mm.mainCamera;
		
		// UI children are cached by path. A renamed child makes FindChild return null, and the
		// .gameObject access then throws.
		frame = transform.FindChild("UI/Scenario(Text)").gameObject;
		plate = transform.FindChild("UI/Plate(Text)").gameObject;
		pic = transform.FindChild("UI/Picture(Image)").gameObject;
		fade = transform.FindChild("UI/Fade(Image)").gameObject;
		frameBack = transform.FindChild("UI/ScenarioBack(Image)").gameObject;
		plateBack = transform.FindChild("UI/PlateBack(Image)").gameObject;
		title = transform.FindChild("UI/Title").gameObject;
		share = transform.FindChild("UI/Share").gameObject;
		shareBack = transform.FindChild("UI/ShareBack").gameObject;
		requestReview = transform.FindChild("UI/RequestReview").gameObject;
		character = transform.FindChild("UI/Character").gameObject;
		background = transform.FindChild("UI/Background").gameObject;
		skip = transform.FindChild("UI/Skip").gameObject;
		tutorial = transform.FindChild("UI/Tutorial").gameObject;
		monitor = transform.FindChild("UI/Monitor").gameObject;
		cursor = transform.FindChild("UI/Cursor(Image)").gameObject;
		cursorImage = cursor.GetComponent<Image>();
		
		// Starting state: empty text, the fade overlay covering the screen so the first page's
		// {f2} can reveal it, and every optional panel hidden.
		epiMove = EPI_MOVE_NONE;
		scenarioIndex = 0;
		frame.GetComponent<Text>().text = string.Empty;
		fade.SetActive(true);
		monitor.SetActive(false);
		cursor.SetActive(false);

		title.SetActive(false);
		share.SetActive(false);
		shareBack.SetActive(false);
		requestReview.SetActive(false);
		tutorial.SetActive(false);
		// The skip button is visible from the start only when replaying from the collection or
		// from settings.
		if (mm.GetMode() == MainManager.Mode.collection || mm.GetMode() == MainManager.Mode.setting) {
			skip.SetActive(true);
		}
		else {
			skip.SetActive(false);
		}

		// Manual mode adds a first page that fades in and advances by itself, and a closing
		// fade-out page. The characters stay hidden throughout.
		if (manual) {
			scenarioList = scenarioTutorialList;
			scenarioList.Insert(0, "{t05}{n}{f2}{v}");
			scenarioList.Add("{f3}");
			
			character.SetActive(false);
		}
		else if (epilogue) {
			// Epilogue lists are indexed by chapter, so chapter must be 0 to 4 here.
			scenarioList = scenarioEpilogueList[chapter];
			// ストーリー最後
			if (mm.round == 0 && chapter == MainManager.MAX_CHAPTER) {
				// Inserting at Count - 1 keeps the final {s} page last, after the closing pages.
				scenarioList.InsertRange(scenarioList.Count - 1, scenarioLastList);
			}
		}
		else {
			scenarioList = scenarioPrologueList[chapter];
			// ストーリー段階紹介
			if (chapter == 0) {
				// On the first story round the manual plays inside the prologue. The tutorial list
				// loses its title page and both credit pages, and the remaining pages go before
				// the last two prologue pages, between the introduction page and the page that
				// ends the explanation.
				if (mm.GetMode() == MainManager.Mode.proStory && mm.round == 0) {
					scenarioTutorialList.RemoveAt(0);
					scenarioTutorialList.RemoveAt(scenarioTutorialList.Count - 1);
					scenarioTutorialList.RemoveAt(scenarioTutorialList.Count - 1);
					scenarioList.InsertRange(scenarioList.Count - 2, scenarioTutorialList);
				}
				else {
					// Otherwise both pages that frame the tutorial are removed. The first RemoveAt
					// takes the page that ends the explanation, which moves the introduction page
					// into the same index for the second RemoveAt.
					scenarioList.RemoveAt(scenarioList.Count - 2);
					scenarioList.RemoveAt(scenarioList.Count - 2);
				}
			}
		}
		
		// Number of character slots this scene lays out, chosen by chapter. 4 is the fallback for
		// any other chapter value.
		int charaNum = 4;
		if (chapter == 0) {
			if (epilogue) {
				charaNum = 3;
			}
			else {
				charaNum = 5;
			}
		}
		else if (chapter == 1) {
			charaNum = 4;
		}
		else if (chapter == 2) {
			charaNum = 5;
		}
		else if (chapter == 3) {
			charaNum = 6;
		}
		else if (chapter == 4) {
			charaNum = 6;
		}
		// Each used slot keeps its current height and is spread horizontally with a fixed step.
		// For example, with 5 slots x = 120 * i - 120 gives -120, 0, 120, 240 and 360. Slots
		// beyond charaNum keep their scene positions.
		float fsjY = character.transform.FindChild("Fsj0").localPosition.y;
		if (charaNum == 3) {
			for (int i = 0; i < 3; i++) {
				character.transform.FindChild("Fsj" + i).localPosition = new Vector3(180 * i - 140, fsjY);
			}
		}
		else if (charaNum == 4) {
			for (int i = 0; i < 4; i++) {
				character.transform.FindChild("Fsj" + i).localPosition = new Vector3(140 * i - 140, fsjY);
			}
		}
		else if (charaNum == 5) {
			for (int i = 0; i < 5; i++) {
				character.transform.FindChild("Fsj" + i).localPosition = new Vector3(120 * i - 120, fsjY);
			}
		}
		else if (charaNum == 6) {
			for (int i = 0; i < 6; i++) {
				character.transform.FindChild("Fsj" + i).localPosition = new Vector3(110 * i - 110, fsjY);
			}
		}
		// All six slots, P and Staff start hidden; {b} tags show them page by page.
		for (int i = 0; i < 6; i++) {
			character.transform.FindChild("Fsj" + i).gameObject.SetActive(false);
		}
		character.transform.FindChild("P").gameObject.SetActive(false);
		character.transform.FindChild("Staff").gameObject.SetActive(false);

		// Stops any music and sound left playing; the pages start their own through {r} and {u}
		// tags.
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.StopSE();
	}
	
	void Update ()
	{
		// flag asks for another pass in the same frame. It is set by commands that should cost no
		// frame, such as {b} and {o}. It is set by fade commands so the new mode runs its count ==
		// 0 setup at once, and by every character read while allFlag is set.
		bool flag;
		do {
			flag = false;

			// The black overlay's alpha falls by 1/64 per 60 fps frame, scaled by deltaTime so the
			// speed does not depend on frame rate: going from 1 to 0 takes 64 / 60, about 1.07
			// seconds. When done, it hides the overlay and returns to play.
			if (mode == Mode.fadein) {
				Image image = fade.GetComponent<Image>();
				if (count == 0) {
					fade.SetActive(true);
					cursor.SetActive(false);
					image.color = new Color(0f, 0f, 0f, 1f);
				}
				image.color -= new Color(0f, 0f, 0f, 0.015625f) * Time.deltaTime * 60f;
				if (image.color.a <= 0f) {
					SetMode(Mode.play);
					fade.SetActive(false);
				}
			}
			
			// Unlike fadein, the overlay stays active and opaque after finishing, so the screen
			// remains black until another fade or an {f0} tag.
			if (mode == Mode.fadeout) {
				Image image = fade.GetComponent<Image>();
				if (count == 0) {
					fade.SetActive(true);
					cursor.SetActive(false);
					image.color = new Color(0f, 0f, 0f, 0f);
				}
				image.color += new Color(0f, 0f, 0f, 0.015625f) * Time.deltaTime * 60f;
				if (image.color.a >= 1f) {
					SetMode(Mode.play);
				}
			}
			
			// The white variants mirror the black fades using a white overlay colour.
			if (mode == Mode.whiteFadein) {
				Image image = fade.GetComponent<Image>();
				if (count == 0) {
					fade.SetActive(true);
					cursor.SetActive(false);
					image.color = new Color(1f, 1f, 1f, 1f);
				}
				image.color -= new Color(0f, 0f, 0f, 0.015625f) * Time.deltaTime * 60f;
				if (image.color.a <= 0f) {
					SetMode(Mode.play);
					fade.SetActive(false);
				}
			}
			
			if (mode == Mode.whiteFadeout) {
				Image image = fade.GetComponent<Image>();
				if (count == 0) {
					fade.SetActive(true);
					cursor.SetActive(false);
					image.color = new Color(1f, 1f, 1f, 0f);
				}
				image.color += new Color(0f, 0f, 0f, 0.015625f) * Time.deltaTime * 60f;
				if (image.color.a >= 1f) {
					SetMode(Mode.play);
				}
			}
			
			// Fades in the image chosen by charaPlace, from transparent to opaque, at the same
			// rate as the overlay.
			if (mode == Mode.charaFadein) {
				Image image = null;
				if (charaPlace == -1) {
					image = character.transform.FindChild("P").GetComponent<Image>();
				}
				else {
					image = character.transform.FindChild("Fsj" + charaPlace).GetComponent<Image>();
				}
				if (count == 0) {
					image.gameObject.SetActive(true);
					image.color = new Color(1f, 1f, 1f, 0f);
				}
				image.color += new Color(0f, 0f, 0f, 0.015625f) * Time.deltaTime * 60f;
				if (image.color.a >= 1f) {
					SetMode(Mode.play);
				}
			}

			// Fades out the chosen image, then deactivates it. A {b} tag with an empty index
			// deactivates the image first, and the count == 0 step reactivates it at full alpha
			// for the fade.
			if (mode == Mode.charaFadeout) {
				Image image = null;
				if (charaPlace == -1) {
					image = character.transform.FindChild("P").GetComponent<Image>();
				}
				else {
					image = character.transform.FindChild("Fsj" + charaPlace).GetComponent<Image>();
				}
				if (count == 0) {
					image.gameObject.SetActive(true);
					image.color = new Color(1f, 1f, 1f, 1f);
				}
				image.color -= new Color(0f, 0f, 0f, 0.015625f) * Time.deltaTime * 60f;
				if (image.color.a <= 0f) {
					image.gameObject.SetActive(false);
					SetMode(Mode.play);
				}
			}

			// Handles {#}. Every Fsj slot is set opaque and faded together, inactive ones
			// included. Only Fsj0's alpha decides when all six are deactivated, which works
			// because they all start at 1 and fall by the same amount.
			if (mode == Mode.charaAllFadeout) {
				Image image = null;
				if (count == 0) {
					for (int i = 0; i < 6; i++) {
						image = character.transform.FindChild("Fsj" + i).GetComponent<Image>();
						image.color = new Color(1f, 1f, 1f, 1f);
					}
				}
				for (int i = 0; i < 6; i++) {
					image = character.transform.FindChild("Fsj" + i).GetComponent<Image>();
					image.color -= new Color(0f, 0f, 0f, 0.015625f) * Time.deltaTime * 60f;
				}
				image = character.transform.FindChild("Fsj0").GetComponent<Image>();
				if (image.color.a <= 0f) {
					for (int i = 0; i < 6; i++) {
						image = character.transform.FindChild("Fsj" + i).GetComponent<Image>();
						image.gameObject.SetActive(false);
					}
					SetMode(Mode.play);
				}
			}
			
			if (mode == Mode.play) {
				// While a {t} pause runs, time counts down and nothing is parsed. Clamping at zero
				// lets the exact comparison below pass.
				if (stopTime > 0f) {
					stopTime -= Time.deltaTime;
					if (stopTime < 0f) {
						stopTime = 0f;
					}
				}
				// Past the last page nothing is parsed; this is the state NextPage leaves when it
				// ends the story.
				if (stopTime == 0f && scenarioPage < scenarioList.Count) {
					// When the page has been fully read, a pending {v} advances at once and is
					// cleared so it applies only once. Otherwise the page waits for NextPage and
					// any PlayAll burst stops.
					if (scenarioIndex >= scenarioList[scenarioPage].Length) {
						if (nonStopFlag) {
							nonStopFlag = false;
							NextPage();
						}
						else {
							SetMode(Mode.wait);
							allFlag = false;
						}
					}
					else {
						if (allFlag) {
							flag = true;
						}
						// Reads one character. Plain characters are appended to the text box, one
						// per pass, which gives the typing effect.
						string s = scenarioList[scenarioPage].Substring(scenarioIndex, 1);
						scenarioIndex++;
						// In a tag, the letter after the brace picks the command. Commands with a
						// variable argument read up to the next closing brace and leave
						// scenarioIndex on it, and fixed-width ones read their digits and also end
						// on it. The increment after the chain then steps past the brace. Every
						// variable tag must have a closing brace, since IndexOf returning -1 would
						// make the Substring length negative and throw.
						if (s == "{") {
							s = scenarioList[scenarioPage].Substring(scenarioIndex, 1);
							scenarioIndex++;
							// An empty argument clears the picture; otherwise the sprite is loaded
							// from Resources under Texture/ and sized to its native pixels.
							if (s == "p") {	// 画像指定
								int ie = scenarioList[scenarioPage].IndexOf("}", scenarioIndex);
								s = scenarioList[scenarioPage].Substring(scenarioIndex, ie - scenarioIndex);
								scenarioIndex = ie;
								if (s == string.Empty) {
									pic.SetActive(false);
									pic.GetComponent<Image>().sprite = null;
								}
								else {
									pic.SetActive(true);
									pic.GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/" + s);
									pic.GetComponent<Image>().SetNativeSize();
								}
							}
							else if (s == "f") {	// フェードコマンド
								// Fade digits: 0 hides the overlay, 1 makes it opaque black at
								// once, and 2 to 5 start black or white fades in or out. Any other
								// digit does nothing.
								s = scenarioList[scenarioPage].Substring(scenarioIndex, 1);
								scenarioIndex++;
								if (s == "0") {
									fade.SetActive(false);
								}
								else if (s == "1") {
									fade.SetActive(true);
									fade.GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
								}
								else if (s == "2") {
									SetMode(Mode.fadein);
									flag = true;
								}
								else if (s == "3") {
									SetMode(Mode.fadeout);
									flag = true;
								}
								else if (s == "4") {
									SetMode(Mode.whiteFadein);
									flag = true;
								}
								else if (s == "5") {
									SetMode(Mode.whiteFadeout);
									flag = true;
								}
							}
							else if (s == "t") {	// エフェクトタイム
								// Exactly two digits in tenths of a second, so {t05} pauses 0.5
								// seconds and {t99}, the longest, pauses 9.9. The rest of this
								// page is not typed until the time has passed.
								s = scenarioList[scenarioPage].Substring(scenarioIndex, 2);
								scenarioIndex += 2;
								stopTime = float.Parse(s) / 10f;
							}
							else if (s == "n") {	// 名前枠
								int ie = scenarioList[scenarioPage].IndexOf("}", scenarioIndex);
								s = scenarioList[scenarioPage].Substring(scenarioIndex, ie - scenarioIndex);
								scenarioIndex = ie;
								// An empty name, as in {n}, hides the plate.
								if (s == string.Empty) {
									plateBack.SetActive(false);
									plate.GetComponent<Text>().text = string.Empty;
								}
								else {
									plateBack.SetActive(true);
									plate.GetComponent<Text>().text = s;
								}
							}
							else if (s == "q") {	// タイトル
								int ie = scenarioList[scenarioPage].IndexOf("}", scenarioIndex);
								s = scenarioList[scenarioPage].Substring(scenarioIndex, ie - scenarioIndex);
								scenarioIndex = ie;
								// An empty tag hides the title card. A number indexes
								// SettingData.storyChapter and storyTitle, and int.Parse throws on
								// anything else.
								if (s == string.Empty) {
									title.SetActive(false);
								}
								else {
									title.SetActive(true);
									int index = int.Parse(s);
									title.transform.FindChild("Chapter(Text)").GetComponent<Text>().text = SettingData.storyChapter[index];
									title.transform.FindChild("Title(Text)").GetComponent<Text>().text = SettingData.storyTitle[index];
									
									// ツイート用のタイトルを設定しておく
									UIDetail.chapter = index;
								}
							}
							else if (s == "s") {
								int ie = scenarioList[scenarioPage].IndexOf("}", scenarioIndex);
								s = scenarioList[scenarioPage].Substring(scenarioIndex, ie - scenarioIndex);
								scenarioIndex = ie;
								
								// Shows the share panel and skip button and sets epiMove to LAST,
								// which keeps the wait cursor hidden. Collection replays hide the
								// share text and its two images. The argument is compared as text
								// with MAX_CHAPTER to choose between the final label and the
								// to-be-continued label.
								share.SetActive(true);
								shareBack.SetActive(true);
								skip.SetActive(true);
								
								epiMove = EPI_MOVE_LAST;
								
								if (mm.GetMode() == MainManager.Mode.collection) {
									shareBack.transform.FindChild("Share(Text)").gameObject.SetActive(false);
									shareBack.transform.FindChild("Black(Image)").gameObject.SetActive(false);
									shareBack.transform.FindChild("White(Image)").gameObject.SetActive(false);
								}
								else {
									shareBack.transform.FindChild("Share(Text)").gameObject.SetActive(true);
									shareBack.transform.FindChild("Black(Image)").gameObject.SetActive(true);
									shareBack.transform.FindChild("White(Image)").gameObject.SetActive(true);
								}
								if (s == MainManager.MAX_CHAPTER.ToString()) {
									shareBack.transform.FindChild("Continue(Text)").GetComponent<Text>().text = "完";
								}
								else {
									shareBack.transform.FindChild("Continue(Text)").GetComponent<Text>().text = "つづく";
								}
							}
							else if (s == "c") {	// 中央寄せ
								// Skips the closing brace and copies the whole remaining page into
								// the text box at once, centred. Setting scenarioIndex to Length -
								// 1 lets the shared increment below land exactly on Length, so the
								// page ends on the next pass. This must be the last tag on its
								// page, since any later tag would be printed as text.
								scenarioIndex++;
								frame.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
								frame.GetComponent<Text>().text = scenarioList[scenarioPage].Substring(scenarioIndex);
								scenarioIndex = scenarioList[scenarioPage].Length - 1;
							}
							else if (s == "r") {	// 音楽
								int ie = scenarioList[scenarioPage].IndexOf("}", scenarioIndex);
								s = scenarioList[scenarioPage].Substring(scenarioIndex, ie - scenarioIndex);
								scenarioIndex = ie;
								// An empty argument stops the music; otherwise the numbered BGM
								// plays. Sound effects in the next branch work the same way.
								if (s == string.Empty) {
									SoundManager.Instance.StopBGM();
								}
								else {
									SoundManager.Instance.PlayBGM(int.Parse(s));
								}
							}
							else if (s == "u") {	// 効果音
								int ie = scenarioList[scenarioPage].IndexOf("}", scenarioIndex);
								s = scenarioList[scenarioPage].Substring(scenarioIndex, ie - scenarioIndex);
								scenarioIndex = ie;
								if (s == string.Empty) {
									SoundManager.Instance.StopSE();
								}
								else {
									SoundManager.Instance.PlaySE(int.Parse(s));
								}
							}
							else if (s == "v") {	// 一時停止解除
								// Marks the page to advance by itself once fully read; used on
								// pages that contain only commands.
								nonStopFlag = true;
							}
							else if (s == "b") {	// キャラクター操作コマンド
								flag = true;
								
								// The format is one slot digit, then a fade digit, then either an
								// active digit (for P) or a sprite index up to the closing brace
								// (for Fsj slots); Staff has only an active digit. For example,
								// GetFsjFade(FSJ_PLACE_1, 18) builds {b1118}: slot 1, fade 1,
								// index 18, which fades sprite 18 into Fsj1. GetFsj(FSJ_PLACE_1,
								// -1) builds {b10}, which hides Fsj1.
								s = scenarioList[scenarioPage].Substring(scenarioIndex, 1);
								scenarioIndex++;
								int place = int.Parse(s);

								// {b701} from GetP shows P at once, while {b711} from GetPFade
								// fades it in through charaFadein with charaPlace set to -1. An
								// active digit of 0 hides the image.
								if (place == P_PLACE) {	// 青おやっさん
									charaPlace = -1;
									
									s = scenarioList[scenarioPage].Substring(scenarioIndex, 1);
									scenarioIndex++;
									bool fade = (s == "1");
									s = scenarioList[scenarioPage].Substring(scenarioIndex, 1);
									scenarioIndex++;
									bool act = (s == "1");
									
									character.transform.FindChild("P").gameObject.SetActive(act);
									
									if (fade) {
										SetMode(Mode.charaFadein);
										flag = true;
									}
								}
								else if (place == STAFF_PLACE) {	// 黄色おやっさん
									// Staff has no fade: {b81} shows it and {b80} hides it.
									s = scenarioList[scenarioPage].Substring(scenarioIndex, 1);
									scenarioIndex++;
									bool act = (s == "1");
									
									character.transform.FindChild("Staff").gameObject.SetActive(act);
								}
								else {
									charaPlace = place;
									
									s = scenarioList[scenarioPage].Substring(scenarioIndex, 1);
									scenarioIndex++;
									bool fade = (s == "1");
									int ie = scenarioList[scenarioPage].IndexOf("}", scenarioIndex);
									s = scenarioList[scenarioPage].Substring(scenarioIndex, ie - scenarioIndex);
									scenarioIndex = ie;
									
									if (s == string.Empty) {
										character.transform.FindChild("Fsj" + place).gameObject.SetActive(false);
										if (fade) {
											SetMode(Mode.charaFadeout);
											flag = true;
										}
									}
									else {
										// Index 101 selects a fixed sprite from Resources. Any
										// other index is looked up in rs.monsterFireList, so it
										// must be within that list.
										int index = int.Parse(s);

										character.transform.FindChild("Fsj" + place).gameObject.SetActive(true);
										if (index == 101) {	// 飽元Ｐ特別
											character.transform.FindChild("Fsj" + place).GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/story_p_CD");
										}
										else {
											character.transform.FindChild("Fsj" + place).GetComponent<Image>().sprite = rs.monsterFireList[index];
										}
										character.transform.FindChild("Fsj" + place).GetComponent<Image>().SetNativeSize();
										
										if (fade) {
											SetMode(Mode.charaFadein);
											flag = true;
										}
									}
								}
							}
							else if (s == "o") {
								// A tutorial step costs no frame, so typing continues in the same
								// pass.
								flag = true;

								int ie = scenarioList[scenarioPage].IndexOf("}", scenarioIndex);
								s = scenarioList[scenarioPage].Substring(scenarioIndex, ie - scenarioIndex);
								scenarioIndex = ie;
								
								int page = int.Parse(s);
								SetTutorial(page);
							}
							else if (s == "l") {
								// An empty argument hides the monitor panel; otherwise the panel
								// shows the text, line breaks included.
								int ie = scenarioList[scenarioPage].IndexOf("}", scenarioIndex);
								s = scenarioList[scenarioPage].Substring(scenarioIndex, ie - scenarioIndex);
								scenarioIndex = ie;
								if (s == string.Empty) {
									monitor.SetActive(false);
								}
								else {
									monitor.SetActive(true);
									monitor.transform.FindChild("MonitorText").GetComponent<Text>().text = s; 
								}
							}
							else if (s == "j") {	// おやっさんジャンプ
								// Starts the P jump, which is animated after the parsing loop.
								StartPJump();
							}
							else if (s == "!") {	// 画面ブルブル
								// Setting shaCount to 0 starts the shake, which ActionFrame runs
								// once per frame after the loop.
								shaCount = 0;
							}
							else if (s == "#") {
								// Fades out all six Fsj slots at once.
								SetMode(Mode.charaAllFadeout);
								flag = true;
							}
							// Steps past the closing brace of the tag just handled. For an unknown
							// letter it skips the character after the letter instead.
							scenarioIndex++;
						}
						else {
							frame.GetComponent<Text>().text += s;
						}
					}
				}
			}

			if (mode == Mode.wait) {
				// The cursor starts white and swaps between white and black every 20 frames, so at
				// 60 fps it changes about every third of a second. While the share panel is up
				// (epiMove not NONE), the cursor stays hidden.
				if (count == 0) {
					cursor.SetActive(true);
					cursorImage.color = Color.white;
				}
				else if (count % 20 == 0) {
					if (cursorImage.color == Color.black) {
						cursorImage.color = Color.white;
					}
					else if (cursorImage.color == Color.white) {
						cursorImage.color = Color.black;
					}
				}
				if (epiMove != EPI_MOVE_NONE) {
					cursor.SetActive(false);
				}
			}

			// Pause neither parses nor animates; only the jump, the shake and count still run
			// below.
			if (mode == Mode.pause) {
			}
		} while (flag);

		// The jump is counted in frames, not seconds. Velocity starts at 10 and drops by 1 before
		// each step, so P rises 9, 8, ... 1 to a peak of 45 units and lands back on its start
		// after 19 frames.
		if (isPJump) {
			pVY -= 1f;
			pPY += pVY;
			if (pPY <= initPPY) {
				pPY = initPPY;
				isPJump = false;
			}
			character.transform.FindChild("P").localPosition = new Vector3(initPPX, pPY);
		}

		// shaCount is -1 when idle. ActionFrame returns false on its final frame, which restores
		// the positions and ends the shake.
		if (shaCount >= 0) {
			bool next = ActionFrame(shaCount);
			if (next) {
				shaCount++;
			}
			else {
				shaCount = -1;
			}
		}
		
		count++;
	}
	
	public Mode GetMode()
	{
		return mode;
	}
	
	/// <summary>
	/// Every mode change goes through here, so count restarts at 0 and the new mode runs its
	/// first-frame setup.
	/// </summary>
	public void SetMode(Mode mode)
	{
		this.mode = mode;
		count = 0;
	}

	/// <summary>
	/// Must be called before Start runs, because Start chooses the page list from chapter and
	/// epilogue. chapter indexes the five-element prologue and epilogue arrays.
	/// </summary>
	public void Init(int chapter, bool epilogue)
	{
		this.chapter = chapter;
		this.epilogue = epilogue;
	}
	
	/// <summary>
	/// Selects the manual script. Like Init, it only takes effect if called before Start.
	/// </summary>
	public void InitSettingManual()
	{
		manual = true;
	}
	
	/// <summary>
	/// Advances to the next page and restarts typing, or past the end hands control back to
	/// MainManager according to its mode. proStory and setting end their story, and epiStory ends
	/// only after EpiLastNext has set EPI_MOVE_NEXT. A collection replay of a prologue shows an
	/// interstitial and the banner. Otherwise nothing happens and scenarioPage stays past the end,
	/// so Update parses nothing further.
	/// </summary>
	public void NextPage()
	{
		scenarioPage++;
		if (scenarioPage >= scenarioList.Count) {
			if (mm.GetMode() == MainManager.Mode.proStory) {
				mm.EndProStory();
			}
			else if (mm.GetMode() == MainManager.Mode.epiStory) {
				if (epiMove == EPI_MOVE_NEXT) {
					mm.EndEpiStory();
				}
			}
			else if (mm.GetMode() == MainManager.Mode.collection) {
				if (!epilogue) {
					mm.ShowAdvertisingInterstitial(MainManager.INTERSTITIAL_PLACE_COLLECTION_STORY);
					mm.SetVisibilityAdvertisingBanner(true);
				}
			}
			else if (mm.GetMode() == MainManager.Mode.setting) {
				mm.EndSettingStory();
				mm.SetVisibilityAdvertisingBanner(true);
			}
		}
		else {
			PlayScenario();
		}
	}
	
	/// <summary>
	/// Clears the text box and per-page UI, then resumes play from the first character of
	/// scenarioPage. The text is cleared only here, so every page starts on an empty, left-aligned
	/// box. It then forces a garbage collection and unloads unreferenced assets, which can release
	/// sprites loaded by earlier pages.
	/// </summary>
	public void PlayScenario()
	{
		scenarioIndex = 0;
		frame.GetComponent<Text>().alignment = TextAnchor.UpperLeft;
		frame.GetComponent<Text>().text = string.Empty;
		share.SetActive(false);
		shareBack.SetActive(false);
		cursor.SetActive(false);
		
		SetMode(Mode.play);
		
		GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Jumps straight past the last page. NextPage then increments once more and takes its end
	/// branch for the current MainManager mode.
	/// </summary>
	public void ProStoryTutorialSkip()
	{
		scenarioPage = scenarioList.Count;
		NextPage();
	}
	
	/// <summary>
	/// Handles the tap on the share panel. On round 0, at the end of chapter 0 and of the last
	/// chapter, the first call shows the review request instead and sets reviewFlag; the next call
	/// proceeds. Proceeding sets EPI_MOVE_NEXT, which NextPage requires before ending an epiStory.
	/// Note that the chapter tested here is mm.chapter, not the one passed to Init.
	/// </summary>
	public void EpiLastNext()
	{
		if (mm.round == 0) {
			// ストーリー１章の終わりの評価依頼
			if (mm.chapter == 0) {
				if (reviewFlag) {
					epiMove = EPI_MOVE_NEXT;
					NextPage();
				}
				else {
					// The bonus and request images are loaded from Resources on each showing, and
					// SetNativeSize sizes the request image to its sprite.
					requestReview.SetActive(true);
					requestReview.transform.FindChild("ReviewBonus(Image)").gameObject.SetActive(true);
					requestReview.transform.FindChild("ReviewBonus(Image)").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/review_bonus_android");
					requestReview.transform.FindChild("Review(Image)").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/review");
					requestReview.transform.FindChild("Review(Image)").GetComponent<Image>().SetNativeSize();
					reviewFlag = true;
				}
			}
			// ストーリー５章の終わりの評価依頼
			else if (mm.chapter == MainManager.MAX_CHAPTER) {
				if (reviewFlag) {
					epiMove = EPI_MOVE_NEXT;
					NextPage();
				}
				else {
					requestReview.SetActive(true);
					requestReview.transform.FindChild("ReviewBonus(Image)").gameObject.SetActive(true);
					requestReview.transform.FindChild("ReviewBonus(Image)").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/review_bonus_android");
					requestReview.transform.FindChild("Review(Image)").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/review");
					requestReview.transform.FindChild("Review(Image)").GetComponent<Image>().SetNativeSize();
					reviewFlag = true;
				}
			}
			else {
				epiMove = EPI_MOVE_NEXT;
				NextPage();
			}
		}
		else {
			epiMove = EPI_MOVE_NEXT;
			NextPage();
		}
	}
	
	/// <summary>
	/// Makes the current page finish typing within one frame; Update clears the flag when the page
	/// ends.
	/// </summary>
	public void PlayAll()
	{
		allFlag = true;
	}

	/// <summary>
	/// Builds a {b} tag for an Fsj slot with fade digit 0. GetFsj(FSJ_PLACE_2, 7) gives {b207},
	/// which shows sprite 7 in slot 2 at once. Leaving charaIndex at -1 gives {b20}, an empty
	/// index, which hides the slot. Being static, it can be called from the field initializers
	/// above.
	/// </summary>
	private static string GetFsj(int place, int charaIndex = -1)
	{
		string s = string.Empty;
		s += place;
		s += "0"; // 敢えて表示させる
		if (charaIndex != -1) {
			s += charaIndex;
		}
		return "{b" + s + "}";
	}

	/// <summary>
	/// Same as GetFsj but with fade digit 1. A given index fades the sprite in, while -1 gives a
	/// tag like {b11}, which deactivates the slot and then fades it out through charaFadeout.
	/// </summary>
	private static string GetFsjFade(int place, int charaIndex = -1)
	{
		string s = string.Empty;
		s += place;
		s += "1"; // フェードインさせる
		if (charaIndex != -1) {
			s += charaIndex;
		}
		return "{b" + s + "}";
	}

	/// <summary>
	/// Builds {b701} to show P at once, or {b700} when active is false, which hides P.
	/// </summary>
	private static string GetP(bool active = true)
	{
		string s = string.Empty;
		s += P_PLACE;
		s += "0"; // 敢えて表示させる
		s += active ? "1" : "0";
		return "{b" + s + "}";
	}

	/// <summary>
	/// Builds {b711}, which shows P and fades it in; with active false it builds {b710}.
	/// </summary>
	private static string GetPFade(bool active = true)
	{
		string s = string.Empty;
		s += P_PLACE;
		s += "1"; // フェードインさせる
		s += active ? "1" : "0";
		return "{b" + s + "}";
	}

	/// <summary>
	/// Builds {b81} to show the Staff image or {b80} to hide it. The pages use GetStaff() when the
	/// staff exchange begins and GetStaff(false) when P speaks aloud again.
	/// </summary>
	private static string GetStaff(bool active = true)
	{
		string s = string.Empty;
		s += STAFF_PLACE;
		s += active ? "1" : "0";
		return "{b" + s + "}";
	}

	/// <summary>
	/// Hides the three arrow images so each step shows only its own.
	/// </summary>
	private void ResetTutorial()
	{
		tutorial.transform.FindChild("Flick(Image)").gameObject.SetActive(false);
		tutorial.transform.FindChild("FlickBaggageLeft(Image)").gameObject.SetActive(false);
		tutorial.transform.FindChild("FlickBaggageRight(Image)").gameObject.SetActive(false);
	}

	/// <summary>
	/// Page 0 only hides the arrows. Page 1 hides the characters and shows the skip label bouncing,
	/// and page 2 shows the tutorial backdrop. The other listed pages reset the arrows and place
	/// them at fixed positions. Pages not listed (3, 5, 8, 11, 17, 18) keep the previous step's
	/// display.
	/// </summary>
	private void SetTutorial(int page)
	{
		if (page == TUTORIAL_PAGE_0) {
			ResetTutorial();
		}
		else if (page == TUTORIAL_PAGE_1) {	// スキップ
			character.SetActive(false);
			skip.gameObject.SetActive(true);
			skip.transform.FindChild("Skip(Text)").gameObject.SetActive(true);
			// pingPong moves the label toward y -120 and back over 0.5 seconds each way, repeating
			// until OnDestroy stops it.
			iTween.MoveTo(
				skip.transform.FindChild("Skip(Text)").gameObject,
				iTween.Hash(
					"y", -120,
					"time", 0.5f,
					"easetype", iTween.EaseType.linear,
					"looptype", iTween.LoopType.pingPong
				)
			);
		}
		else if (page == TUTORIAL_PAGE_2) {
			tutorial.transform.FindChild("Background(Image)").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/tutorial");
			tutorial.SetActive(true);
			ResetTutorial();
		}
		else if (page == TUTORIAL_PAGE_4) {
			ResetTutorial();
			SetTutorialArrow(new Vector3(0, 280));
		}
		else if (page == TUTORIAL_PAGE_6) {
			ResetTutorial();
			SetTutorialArrow2();
		}
		else if (page == TUTORIAL_PAGE_7) {
			ResetTutorial();
			SetTutorialArrow3();
		}
		else if (page == TUTORIAL_PAGE_9) {
			ResetTutorial();
			SetTutorialArrow(new Vector3(230, 730));
		}
		else if (page == TUTORIAL_PAGE_10) {
			ResetTutorial();
			SetTutorialArrow(new Vector3(0, -80));
		}
		else if (page == TUTORIAL_PAGE_12) {
			ResetTutorial();
			SetTutorialArrow(new Vector3(-140, 830));
		}
		else if (page == TUTORIAL_PAGE_13) {
			ResetTutorial();
			SetTutorialArrow(new Vector3(160, -40));
		}
		else if (page == TUTORIAL_PAGE_14) {
			ResetTutorial();
			SetTutorialArrow(new Vector3(230, 650));
		}
		else if (page == TUTORIAL_PAGE_15) {
			ResetTutorial();
			SetTutorialArrow(new Vector3(0, 620));
		}
		else if (page == TUTORIAL_PAGE_16) {
			ResetTutorial();
		}
	}

	/// <summary>
	/// Stops any running tween first so repeated calls do not stack movements. It then loops the
	/// arrow from pos down 70 units each second, for example from y 280 to 210 on page 4.
	/// </summary>
	private void SetTutorialArrow(Vector3 pos)
	{
		GameObject flick = tutorial.transform.FindChild("Flick(Image)").gameObject;
		flick.SetActive(true);
		flick.transform.localPosition = pos;
		iTween.Stop(flick);
		iTween.MoveTo(flick,
			iTween.Hash(
				"y", pos.y - 70,
				"time", 1f,
				"easetype", iTween.EaseType.linear,
				"looptype", iTween.LoopType.loop
			)
		);
	}

	/// <summary>
	/// Places two arrows at y 120. The left one, turned 180 degrees, slides from x -50 to -100 and
	/// the right one from 50 to 100, each looping every second.
	/// </summary>
	private void SetTutorialArrow2()
	{
		GameObject go = tutorial.transform.FindChild("FlickBaggageLeft(Image)").gameObject;
		go.SetActive(true);
		Vector3 pos = new Vector3(-50, 120);
		go.transform.localPosition = pos;
		go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
		iTween.MoveTo(go,
			iTween.Hash(
				"x", pos.x - 50,
				"time", 1f,
				"easetype", iTween.EaseType.linear,
				"looptype", iTween.LoopType.loop
			)
		);
		
		go = tutorial.transform.FindChild("FlickBaggageRight(Image)").gameObject;
		go.SetActive(true);
		pos = new Vector3(50, 120);
		go.transform.localPosition = pos;
		go.transform.localRotation = Quaternion.Euler(Vector3.zero);
		iTween.MoveTo(go,
			iTween.Hash(
				"x", pos.x + 50,
				"time", 1f,
				"easetype", iTween.EaseType.linear,
				"looptype", iTween.LoopType.loop
			)
		);
	}

	/// <summary>
	/// Places both arrows turned 270 degrees at x -230 and 230, each sliding down from y 330 to 260
	/// every second.
	/// </summary>
	private void SetTutorialArrow3()
	{
		GameObject go = tutorial.transform.FindChild("FlickBaggageLeft(Image)").gameObject;
		go.SetActive(true);
		Vector3 pos = new Vector3(-230, 330);
		go.transform.localPosition = pos;
		go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
		iTween.Stop(go);
		iTween.MoveTo(go,
			iTween.Hash(
				"y", pos.y - 70,
				"time", 1f,
				"easetype", iTween.EaseType.linear,
				"looptype", iTween.LoopType.loop
			)
		);

		go = tutorial.transform.FindChild("FlickBaggageRight(Image)").gameObject;
		go.SetActive(true);
		pos = new Vector3(230, 330);
		go.transform.localPosition = pos;
		go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
		iTween.Stop(go);
		iTween.MoveTo(go,
			iTween.Hash(
				"y", pos.y - 70,
				"time", 1f,
				"easetype", iTween.EaseType.linear,
				"looptype", iTween.LoopType.loop
			)
		);
	}


	/// <summary>
	/// Jump state for P: pPY and pVY are its height and vertical speed, and initPPX and initPPY are
	/// the resting position captured when the jump starts.
	/// </summary>
	bool isPJump = false;
	float pPY;
	float pVY;
	float initPPX;
	float initPPY;
	/// <summary>
	/// Captures P's current position as the landing point and launches it with speed 10. Called
	/// mid-jump, it captures the raised position as the new landing point.
	/// </summary>
	public void StartPJump()
	{
		isPJump = true;
		initPPX = character.transform.FindChild("P").localPosition.x;
		initPPY = character.transform.FindChild("P").localPosition.y;
		pPY = initPPY;
		pVY = 10f;
	}

	/// <summary>
	/// Shake frame counter, -1 when idle. The init positions are captured on frame 0 so the four
	/// text widgets can be put back afterward.
	/// </summary>
	int shaCount = -1;
	Vector3 initFramePos;
	Vector3 initFrameBackPos;
	Vector3 initPlatePos;
	Vector3 initPlateBackPos;
	/// <summary>
	/// Moves the text box, its back image, the name plate and its back image together by a 10-unit
	/// diagonal offset. Frames 0 to 5 go up-right, 6 to 10 down-left, 11 to 15 down-right and 16 to
	/// 20 up-left. On frame 21 it puts them back at the captured positions and returns false.
	/// </summary>
	private bool ActionFrame(int cnt)
	{
		if (cnt == 0) {
			initFramePos = frame.transform.localPosition;
			initFrameBackPos = frameBack.transform.localPosition;
			initPlatePos = plate.transform.localPosition;
			initPlateBackPos = plateBack.transform.localPosition;
		}
		Vector3 vec;
		bool flag;
		if (cnt <= 5) {
			vec = new Vector3(10f, 10f);
			flag = true;
		}
		else if (cnt <= 10) {
			vec = new Vector3(-10f, -10f);
			flag = true;
		}
		else if (cnt <= 15) {
			vec = new Vector3(10f, -10f);
			flag = true;
		}
		else if (cnt <= 20) {
			vec = new Vector3(-10f, 10f);
			flag = true;
		}
		else {
			vec = Vector3.zero;
			flag = false;
		}
		frame.transform.localPosition = initFramePos + vec;
		frameBack.transform.localPosition = initFrameBackPos + vec;
		plate.transform.localPosition = initPlatePos + vec;
		plateBack.transform.localPosition = initPlateBackPos + vec;
		return flag;
	}
	
	/// <summary>
	/// Stops the looping tweens started by SetTutorial and the arrow helpers, which otherwise
	/// repeat indefinitely.
	/// </summary>
	void OnDestroy()
	{
		iTween.Stop(skip.transform.FindChild("Skip(Text)").gameObject);
		iTween.Stop(tutorial.transform.FindChild("Flick(Image)").gameObject);
		iTween.Stop(tutorial.transform.FindChild("FlickBaggageLeft(Image)").gameObject);
		iTween.Stop(tutorial.transform.FindChild("FlickBaggageRight(Image)").gameObject);
	}
}
