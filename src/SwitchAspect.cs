/*
 * Computes a screen-relative layout for the chess GUI. Awake caches one percent of the screen
 * width and height and finds the GUIChess component on the same object. Set then fills that
 * component's skin offsets, camera viewports and many GUI rectangles. Set chooses one of two
 * hard-coded layouts by its argument, 169 or 43, and each sizes a main window and takes a unit
 * from its height. The code after the switch stacks more rectangles from the values that branch
 * left in this class's fields and in g. Awake must run before Set, and screen size changes after
 * Awake are not seen.
 */
using UnityEngine;

public class SwitchAspect : MonoBehaviour {

	/// <summary>
	/// Layout target: every rectangle, skin and camera that Set computes is written into this
	/// component.
	/// </summary>
	GUIChess g;
	/// <summary>
	/// Pixel sizes that Set derives and keeps between calls. percWidth and percHeight are one
	/// percent of the screen size as read in Awake.
	/// </summary>
	float percWidth, percHeight, labelHeight, iconDim, toggleDim, btWidth, widthSide, widthSideL, mainButtonHeight;
	/// <summary>
	/// Public so other code can read these layout values, but kept out of the Unity inspector.
	/// </summary>
	[HideInInspector]
	public float shopWidth, mainWidth, mainHeight, mainMarginH, perWindowHeight, arrowH, mainButtonWidth;


	/// <summary>
	/// Runs before Set can be used; without it percWidth, percHeight and g would be zero or null
	/// when Set runs.
	/// </summary>
	void Awake(){
		percWidth = Screen.width * 0.01f;
		percHeight = Screen.height * 0.01f;
		g = GetComponent<GUIChess>();
	}

	/// <summary>
	/// Only the values 169 and 43 pick a layout. Any other value skips the switch, and the shared
	/// code below reuses the field values from the last matching call, or zeros if none has run
	/// yet.
	/// </summary>
	public void Set (int sw){
	
		switch(sw){
			
		case 169:
			
			// percWidth above 9 means a screen wider than 900 px. Only this branch sets the wider
			// 70 px side borders on the button styles.
			if(percWidth>9){
				g.mSkinAND.button.border = g.mSkinAND.customStyles[12].border = g.mSkinAND.customStyles[13].border = new RectOffset(70,70,0,0);
				g.mSkinAND.customStyles[9].contentOffset = new Vector2(25, 0);
			}else{
				g.mSkinAND.button.border = g.mSkinAND.customStyles[12].border = g.mSkinAND.customStyles[13].border = new RectOffset(0,0,0,0);
				g.mSkinAND.customStyles[9].contentOffset = new Vector2(15, 0);
			}
		
			g.cameArmy.rect = new Rect(0.13f,0.287f,0.254f,0.42f);
			g.mSkinAND.window.border = new RectOffset(0,0,0,0);
			
			g.cameArmy.orthographicSize = 2.8f;
			// Camera rects are in viewport units (0 to 1), so they do not depend on pixel size;
			// this one runs past the right and top edges.
			g.cameraTop.camera.rect = new Rect(0.72f,0.6f,1.05f,1.5f);
			
			g.mSkinAND.customStyles[15].contentOffset = new Vector2(120,0);
			g.mSkinAND.toggle.contentOffset = new Vector2(120,0);		
			
			// The window's top edge is at -5% of screen height and it is 105% tall, so it ends
			// exactly at the bottom edge. On 1920x1080 this gives y -54, height 1134, x 19.2-43.2
			// = -24.
			g.mWindowRect = new Rect(percWidth-percHeight*4, percHeight*50-percHeight*55, percHeight*92, percHeight*105); 
			// One percent of the window height: the unit for nearly every size below (11.34 px on
			// 1920x1080).
			perWindowHeight = g.mWindowRect.height*0.01f;
			
			
			widthSide = percWidth*88 - percHeight*20;
			widthSideL = percHeight*40;
			
			mainButtonWidth = perWindowHeight*50;
			mainButtonHeight = perWindowHeight*12;
			
			labelHeight = perWindowHeight*10;
			
			shopWidth = percWidth*85 - percHeight*25;
			// Each of the five buttons is 14% of screen height tall, and its y subtracts 7%, so
			// they are centred at 15, 32, 49, 67 and 84 percent of screen height.
			g.rectHome = new Rect(shopWidth,percHeight*15-percHeight*7,percHeight*50,percHeight*14);
			g.rectShop = new Rect(shopWidth,percHeight*32-percHeight*7,percHeight*50,percHeight*14);
			g.friendsList = new Rect(shopWidth,percHeight*49-percHeight*7,percHeight*50,percHeight*14);
			g.rectSettings = new Rect(shopWidth,percHeight*67-percHeight*7,percHeight*50,percHeight*14);
			g.rectStats = new Rect(shopWidth,percHeight*84-percHeight*7,percHeight*50,percHeight*14);
			
			// The scroll area is inset 20 window-height units from the window's left and top
			// edges.
			g.scrollRect = new Rect(g.mWindowRect.xMin+perWindowHeight*20, g.mWindowRect.yMin+perWindowHeight*20, perWindowHeight*55, perWindowHeight*73);
			
			// Rect is a struct, so each chained target gets its own copy. Each is the scroll area
			// made one unit taller.
			g.def = g.scrollRectCh = g.scrollRectFrList = g.scrollRectChSelect = g.srollRectStat = new Rect(g.scrollRect.xMin, g.scrollRect.yMin, g.scrollRect.width, g.scrollRect.height + perWindowHeight );
			// The settings scroll area is 50 units taller than the view, which leaves room for the
			// longer settings column built after the switch.
			g.scrollRectSett = new Rect(g.scrollRect.xMin, g.scrollRect.yMin, g.scrollRect.width, g.scrollRect.height + perWindowHeight *50);
			
			// mainWidth and mainHeight hold the x and y origin of the content column: 2 units in
			// from the scroll area's corner.
			mainWidth = g.scrollRect.xMin+perWindowHeight*2;
			mainHeight = g.scrollRect.yMin+perWindowHeight*2;
			mainMarginH = perWindowHeight*2;
			
			g.mainRectBox = new Rect(mainWidth, mainHeight, mainButtonWidth, mainButtonHeight);
			toggleDim = perWindowHeight*15;
			
			// Two buttons of this width side by side span about 1.18 main-button widths. With the
			// 2.2-margin left shift below, each side overhangs by 4.4 units, so the pair stays
			// centred under the column.
			btWidth = mainButtonWidth/1.7f;
			
			arrowH = perWindowHeight*10;
			// The image box sits directly under mainRectBox with no margin and is 3.5 button
			// heights tall.
			g.rectBoxImage = new Rect(mainWidth, g.mainRectBox.yMax, mainButtonWidth, mainButtonHeight*3.5f);
			g.rectButtonBackNextp = g.rectButtonBackNext = g.rectButtonBack = new Rect(mainWidth-mainMarginH*2.2f, g.rectBoxImage.yMax+mainMarginH, btWidth, mainButtonHeight);
			g.rectButtonNextp = g.rectButtonNext = g.rectButtonPlay = new Rect(g.rectButtonBack.xMax, g.rectBoxImage.yMax+mainMarginH, btWidth, mainButtonHeight);
			
			// These side buttons are 10% tall, and 5% is subtracted from each y, so they are
			// centred at 70, 82 and 94 percent of screen height.
			g.rectReplay = new Rect(widthSide, percHeight*70-percHeight*5, widthSideL, percHeight*10);
			g.rectSave = new Rect(widthSide, percHeight*82-percHeight*5, widthSideL, percHeight*10);
			g.rectAbb = new Rect(widthSide, percHeight*94-percHeight*5, widthSideL, percHeight*10);
			g.rectSideBox = new Rect(widthSide, percHeight*50-percHeight*5, widthSideL, percHeight*11.5f);
			
			// The x is 87% of screen width minus half the 64%-height width, which centres the box
			// horizontally at 87% width.
			g.rectSwitchCam = new Rect(percWidth*87 - percHeight*32, percHeight*22-percHeight*21, percHeight*64, percHeight*42);
			// Both side boxes are 24% of height wide and shifted left by half that, centring them
			// at 78% and 92% of screen width.
			g.rectSideBoxL = new Rect(percWidth*78 - percHeight*12, percHeight*55-percHeight*10, percHeight*24, percHeight*50);
			g.rectSideBoxR = new Rect(percWidth*92 - percHeight*12, percHeight*55-percHeight*10, percHeight*24, percHeight*50);
			//MODAL LOGIN
			g.boxSign = new Rect(mainWidth, mainHeight, mainButtonWidth, mainButtonHeight);
			// The login fields stack below the sign box, each 1.2 margins below the one before.
			g.userFieldLogin = new Rect(mainWidth, g.boxSign.yMax + mainMarginH*1.2f, mainButtonWidth, mainButtonHeight);
			g.passFieldLogin = new Rect(mainWidth, g.userFieldLogin.yMax + mainMarginH * 1.2f, mainButtonWidth, mainButtonHeight);
			g.buttonSignBack = new Rect(mainWidth-mainMarginH*2.2f, g.passFieldLogin.yMax + mainMarginH*2, btWidth, mainButtonHeight);
			g.buttonLogin = new Rect(g.buttonSignBack.xMax, g.passFieldLogin.yMax + mainMarginH*2, btWidth, mainButtonHeight);

			
			
			g.chSTBox = new Rect(mainWidth, g.mainRectBox.yMax+mainMarginH, mainButtonWidth, mainButtonHeight*0.8f);
			g.rectSuggestF = new Rect(mainWidth, g.chSTBox.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
			g.chSTButton = new Rect(mainWidth, g.chSTBox.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
			g.rectMyFriend = new Rect(mainWidth, g.chSTButton.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
			// Back buttons are indented five margins and made 30 units wide, narrower than the
			// main buttons.
			g.chSTButtonBack = new Rect(mainWidth+mainMarginH*5, g.rectMyFriend.yMax + mainMarginH, perWindowHeight*30, mainButtonHeight);
			
			
			g.rectResumeBox = new Rect(mainWidth, mainHeight, mainButtonWidth, mainButtonHeight);
			g.rectPlayNew = new Rect(mainWidth, g.rectResumeBox.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
			g.rectResume = new Rect(mainWidth, g.rectPlayNew.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
			g.rectBackResume = new Rect(mainWidth+mainMarginH*5, g.rectResume.yMax + mainMarginH, perWindowHeight*30, mainButtonHeight);
			
			
			g.boxNickName = new Rect(mainWidth, mainHeight*1.1f, mainButtonWidth, mainButtonHeight);
			g.textNickName = new Rect(mainWidth, g.boxNickName.yMax + mainMarginH * 1.2f, mainButtonWidth, mainButtonHeight);
			g.buttonNickName = new Rect(mainWidth, g.textNickName.yMax + mainMarginH* 1.2f, mainButtonWidth, mainButtonHeight);
			g.buttonNickBack = new Rect(mainWidth, g.buttonNickName.yMax + mainMarginH*1.2f, mainButtonWidth, mainButtonHeight);
			g.buttonBckList = new Rect(mainWidth+mainMarginH*5, g.rectResume.yMax + mainMarginH, perWindowHeight*30, mainButtonHeight);

			break;
			
		case 43:

			g.cameArmy.rect = new Rect(0.13f,0.31f,0.254f,0.42f);
			g.mSkinAND.window.border = new RectOffset(200,200, 200, 200);

			g.mSkinAND.customStyles[9].contentOffset = new Vector2(30, 0);
			
			g.cameArmy.orthographicSize = 3;
			g.cameraTop.camera.rect = new Rect(0.66f,0.6f,1.05f,1.5f);
			
			g.mSkinAND.customStyles[15].contentOffset = new Vector2(200,0);
			g.mSkinAND.toggle.contentOffset = new Vector2(200,0);
			
			// For 43 the window starts at the screen top and is exactly one screen height tall. On
			// 1024x768 this gives x 10.24-38.4 = -28.16, width 576, and 7.68 px per unit.
			g.mWindowRect = new Rect(percWidth-percHeight*5, percHeight*50-percHeight*50, percHeight*75, percHeight*100); 
			perWindowHeight = g.mWindowRect.height*0.01f;
			
			widthSide = percWidth*85 - percHeight*17;
			widthSideL = percHeight*35;
			
			mainButtonWidth = perWindowHeight*52;
			mainButtonHeight = perWindowHeight*12;
			
			labelHeight = perWindowHeight*10;
			
			// Here the nav buttons share their x with the side buttons (widthSide), and their
			// centres fall at 10, 30, 50, 70 and 90 percent of height.
			shopWidth = percWidth*85 - percHeight*17;
			g.rectHome = new Rect(shopWidth, percHeight*10-percHeight*7,percHeight*35,percHeight*14);
			g.rectShop = new Rect(shopWidth, percHeight*30-percHeight*7,percHeight*35,percHeight*14);
			g.friendsList = new Rect(shopWidth, percHeight*50-percHeight*7,percHeight*35,percHeight*14);
			g.rectSettings = new Rect(shopWidth, percHeight*70-percHeight*7,percHeight*35,percHeight*14);
			g.rectStats = new Rect(shopWidth, percHeight*90-percHeight*7,percHeight*35,percHeight*14);
			
			g.scrollRect = new Rect(g.mWindowRect.xMin+perWindowHeight*14, g.mWindowRect.yMin+perWindowHeight*10, perWindowHeight*56, perWindowHeight*82);
			
			g.scrollRectCh =  new Rect(g.scrollRect.xMin, g.scrollRect.yMin, g.scrollRect.width, g.scrollRect.height + perWindowHeight  );
			g.scrollRectFrList = new Rect(g.scrollRect.xMin, g.scrollRect.yMin, g.scrollRect.width, g.scrollRect.height +perWindowHeight);
			g.scrollRectChSelect = new Rect(g.scrollRect.xMin, g.scrollRect.yMin, g.scrollRect.width, g.scrollRect.height + perWindowHeight );
			g.srollRectStat = new Rect(g.scrollRect.xMin, g.scrollRect.yMin, g.scrollRect.width, g.scrollRect.height + perWindowHeight);
			g.scrollRectSett = new Rect(g.scrollRect.xMin, g.scrollRect.yMin, g.scrollRect.width, g.scrollRect.height + perWindowHeight *50);
			// Unlike the 169 branch, def here gets five extra units of height rather than one.
			g.def = new Rect(g.scrollRect.xMin, g.scrollRect.yMin, g.scrollRect.width, g.scrollRect.height + perWindowHeight*5);
			
			mainWidth = g.scrollRect.xMin+perWindowHeight*2;
			mainHeight = g.scrollRect.yMin+perWindowHeight*2;
			mainMarginH = perWindowHeight*2;
			
			// The y is scaled by 1.1, not offset by a margin, so the gap grows with the scroll
			// area's distance from the top. On 1024x768, 92.16 becomes about 101.4.
			g.mainRectBox = new Rect(mainWidth, mainHeight*1.1f, mainButtonWidth, mainButtonHeight);

			toggleDim = perWindowHeight*12;
			
			btWidth = mainButtonWidth/1.7f;
			
			arrowH = perWindowHeight*10;
			g.rectBoxImage = new Rect(mainWidth, g.mainRectBox.yMax, mainButtonWidth, mainButtonHeight*3.5f);
			// This branch shifts the back button left by only 1.57 margins, so the button pair is
			// not centred the way the 169 layout centres it.
			g.rectButtonBackNextp = g.rectButtonBackNext = g.rectButtonBack = new Rect(mainWidth-mainMarginH*1.57f, g.rectBoxImage.yMax+mainMarginH, btWidth, mainButtonHeight);
			g.rectButtonNextp = g.rectButtonNext = g.rectButtonPlay = new Rect(g.rectButtonBack.xMax, g.rectBoxImage.yMax+mainMarginH, btWidth, mainButtonHeight);
			
			g.rectReplay = new Rect(widthSide, percHeight*65-percHeight*6, widthSideL, percHeight*12);
			g.rectSave = new Rect(widthSide, percHeight*78-percHeight*6, widthSideL, percHeight*12);
			g.rectAbb = new Rect(widthSide, percHeight*93-percHeight*6, widthSideL, percHeight*12);
			g.rectSideBox = new Rect(widthSide, percHeight*50-percHeight*5, widthSideL, percHeight*11.5f);
			
			g.rectSwitchCam = new Rect(percWidth*87 - percHeight*32, percHeight*22-percHeight*21, percHeight*64, percHeight*42);
			g.rectSideBoxL = new Rect(percWidth*78 - percHeight*12, percHeight*55-percHeight*10, percHeight*24, percHeight*50);
			g.rectSideBoxR = new Rect(percWidth*92 - percHeight*12, percHeight*55-percHeight*10, percHeight*24, percHeight*50);
			
			g.boxSign = new Rect(mainWidth, mainHeight, mainButtonWidth, mainButtonHeight);
			g.userFieldLogin = new Rect(mainWidth, g.boxSign.yMax + mainMarginH*1.2f, mainButtonWidth, mainButtonHeight);
			g.passFieldLogin = new Rect(mainWidth, g.userFieldLogin.yMax + mainMarginH * 1.2f, mainButtonWidth, mainButtonHeight);
			g.buttonSignBack = new Rect(mainWidth-mainMarginH*1.57f, g.passFieldLogin.yMax + mainMarginH*2, btWidth, mainButtonHeight);
			g.buttonLogin = new Rect(g.buttonSignBack.xMax, g.passFieldLogin.yMax + mainMarginH*2, btWidth, mainButtonHeight);

			
			g.chSTBox = new Rect(mainWidth, g.mainRectBox.yMax+mainMarginH, mainButtonWidth, mainButtonHeight*0.8f);
			g.rectSuggestF = new Rect(mainWidth, g.chSTBox.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
			g.chSTButton = new Rect(mainWidth, g.chSTBox.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
			g.rectMyFriend = new Rect(mainWidth, g.chSTButton.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
			g.chSTButtonBack = new Rect(mainWidth+mainMarginH*5, g.rectMyFriend.yMax + mainMarginH, perWindowHeight*30, mainButtonHeight);
			
			g.rectResumeBox = new Rect(mainWidth, mainHeight, mainButtonWidth, mainButtonHeight);

			g.rectPlayNew = new Rect(mainWidth, g.rectResumeBox.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
			g.rectResume = new Rect(mainWidth, g.rectPlayNew.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
			g.rectBackResume = new Rect(mainWidth+mainMarginH*5, g.rectResume.yMax + mainMarginH, perWindowHeight*30, mainButtonHeight);

			break;

		}
	
		// From here on both layouts share code. It relies on mainRectBox, scrollRect, rectBoxImage
		// and rectResume, which the chosen branch has just set.
		g.buttonLoginF = new Rect(mainWidth, g.mainRectBox.yMax + mainMarginH * 1.2f, mainButtonWidth, mainButtonHeight);
		g.buttonMail = new Rect(mainWidth, g.buttonLoginF.yMax + mainMarginH * 1.2f, mainButtonWidth, mainButtonHeight);
		// The last two login-choice buttons are 90% of full size and spaced by 1.5 margins rather
		// than 1.2.
		g.buttonModPsw = new Rect(mainWidth, g.buttonMail.yMax + mainMarginH * 1.5f, mainButtonWidth*0.9f, mainButtonHeight*0.9f);
		g.buttonGuest = new Rect(mainWidth, g.buttonModPsw.yMax + mainMarginH * 1.5f, mainButtonWidth*0.9f, mainButtonHeight*0.9f);
		
		iconDim = perWindowHeight*8;

		g.chButtonPlay = new Rect(mainWidth, mainHeight, mainButtonWidth, mainButtonHeight);
		g.chButton = new Rect(mainWidth, g.chButtonPlay.yMax+mainMarginH, mainButtonWidth, mainButtonHeight);
		g.chLabelAnswer = g.chLabelComplete = new Rect(mainWidth, g.chButton.yMax + mainMarginH, mainButtonWidth, mainButtonHeight*0.6f);
		// These share a y of 0, so the icons below only get a vertical offset relative to that.
		g.chButtonAnswer = g.chButtonQuestion = g.chButtonComplete = new Rect(mainWidth, 0, mainButtonWidth, labelHeight);
		
		// The icon starts 10 units left of the button's right edge and is 8 units wide, which
		// leaves a 2-unit gap on the right.
		g.rectIconA = new Rect(g.chButtonAnswer.xMax - perWindowHeight*10, g.chButtonAnswer.y + mainMarginH, iconDim, iconDim);
		g.rectIconD = new Rect(g.chButtonQuestion.xMax - perWindowHeight*10, g.chButtonQuestion.y + mainMarginH, iconDim, iconDim);
		
		
		g.toggleSoundFX = new Rect(mainWidth, mainHeight + mainMarginH, toggleDim, toggleDim);
		// Both sound toggles share one row: one at the column's left and one 17 units in from the
		// scroll area's right edge.
		g.toggleBackSound = new Rect(g.scrollRect.xMax - perWindowHeight*17, mainHeight + mainMarginH, toggleDim, toggleDim);
		
		g.settingsTextArea = new Rect(mainWidth, g.toggleBackSound.yMax + mainMarginH*2, mainButtonWidth, mainButtonHeight);
		g.horizontalSliderRect = new Rect(mainWidth, g.settingsTextArea.yMax + mainMarginH, mainButtonWidth, mainButtonHeight);
		// Placed flush under the slider with no margin, unlike its neighbours in this stack.
		g.boxChangeName = new Rect(mainWidth, g.horizontalSliderRect.yMax, mainButtonWidth, mainButtonHeight);
		g.rChangeName = new Rect(mainWidth, g.boxChangeName.yMax + mainMarginH, mainButtonWidth, mainButtonHeight);
		g.rectLanguage = new Rect(mainWidth, g.rChangeName.yMax + mainMarginH, mainButtonWidth, mainButtonHeight);
		g.rectCredits = new Rect(mainWidth,g.rectLanguage.yMax + mainMarginH, mainButtonWidth, mainButtonHeight);
		g.backButton = new Rect(mainWidth+mainMarginH*5, g.rectCredits.yMax + mainMarginH, perWindowHeight*30, mainButtonHeight);
		
		// Two half-width boxes stacked directly under mainRectBox, each 1.7 button heights tall.
		g.rectPedonW = new Rect(g.mainRectBox.xMin, g.mainRectBox.yMax, mainButtonWidth*0.5f, mainButtonHeight*1.7f);
		g.rectPedonB = new Rect(g.rectPedonW.xMin, g.rectPedonW.yMax, mainButtonWidth*0.5f, mainButtonHeight*1.7f);
		
		// Both arrows are set 40% of the way down the image box. The right one is just inside the
		// scroll area's right edge and the left one just outside its left edge.
		g.rectArrowDx = new Rect(g.scrollRect.xMax - perWindowHeight*7.5f, g.rectBoxImage.yMin + g.rectBoxImage.height*0.4f, arrowH, arrowH);
		g.rectArrowSx = new Rect(g.scrollRect.xMin - perWindowHeight*3.5f, g.rectBoxImage.yMin + g.rectBoxImage.height*0.4f, arrowH, arrowH);
		
		g.rectBoxStatistics = new Rect(mainWidth, mainHeight, mainButtonWidth, mainButtonHeight);
		// The stats box is two-thirds of a button height and sits flush under the title box.
		g.rectBoxStat = new Rect(mainWidth, g.rectBoxStatistics.yMax, mainButtonWidth, mainButtonHeight*0.66f);
		g.rectStatBack = new Rect(mainWidth+mainMarginH*5, g.rectBoxStat.yMax + mainMarginH, perWindowHeight*30, mainButtonHeight);
		
		g.boxNickName = new Rect(mainWidth, mainHeight*1.1f, mainButtonWidth, mainButtonHeight);
		g.textNickName = new Rect(mainWidth, g.boxNickName.yMax + mainMarginH * 1.2f, mainButtonWidth, mainButtonHeight);
		g.buttonNickName = new Rect(mainWidth, g.textNickName.yMax + mainMarginH* 1.2f, mainButtonWidth, mainButtonHeight);
		g.buttonNickBack = new Rect(mainWidth, g.buttonNickName.yMax + mainMarginH*1.2f, mainButtonWidth, mainButtonHeight);
		g.buttonBckList = new Rect(mainWidth+mainMarginH*5, g.rectResume.yMax + mainMarginH, perWindowHeight*30, mainButtonHeight);
	
	
	}
}
