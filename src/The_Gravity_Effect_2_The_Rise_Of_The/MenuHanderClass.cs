/*
 * Drives a horizontal text menu whose options are text animations in one animation engine, with
 * Button_Texts and TextAni kept parallel by index and Number_Of_Options counting them. Options are
 * either built at once and spread over a 1280-unit row with 200 padding, or, while a Clear_Buttons
 * delay runs, queued by name and rebuilt by Update once the delay expires, starting at negative x
 * with movement and rotation modifiers toward their places. Update also reads newly pressed
 * keyboard and Pad1 input: left and right call MoveUp and MoveDown to move the gold highlight, and
 * Enter or A reports the selection through OnButtonPressed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class MenuHanderClass
    {
        #region Declarations

        /// <summary>
        /// Taken from the button texture width in LoadContent; zero until then.
        /// </summary>
        public int Width;
        /// <summary>
        /// Index into TextAni and Button_Texts of the highlighted option; Clear sets it to 0 and a
        /// queued rebuild sets it to the default option.
        /// </summary>
        public int Current_Option;
        /// <summary>
        /// The add paths index TextAni[Number_Of_Options] right after appending, which relies on
        /// this count matching TextAni.Count before each add; it is also MoveDown's upper bound.
        /// </summary>
        public int Number_Of_Options;

        public global::BelreRo.AnimationEngine AniEngine = new global::BelreRo.AnimationEngine();
        private Texture2D ButtonTexture;
        public List<string> Button_Texts = new List<string>();
        private Game1 Parent;

        public List<global::BelreRo.TextAnimation> TextAni = new List<global::BelreRo.TextAnimation>();
        /// <summary>
        /// -10000 is a sentinel meaning no rebuild is pending; a positive value counts down in
        /// Update, and when it reaches zero or below the queued items are built once and the
        /// sentinel is restored.
        /// </summary>
        public float DelayTimer = -10000;

        /// <summary>
        /// Index the next queued rebuild highlights and selects; Update resets it to 0 afterwards,
        /// so SetDefautOption applies to one rebuild only.
        /// </summary>
        byte defaultoption = 0;

        /// <summary>
        /// The automatic layouts here use only its Y, placing text at DrawPos.Y + 400.
        /// </summary>
        public Vector2 DrawPos;
        private int ButtonSpacing;
        private Vector2 _Defaut_Draw_Pos;

        public delegate void ButtonPressed(string buttonname);

        public delegate void MenuCleared();

        /// <summary>
        /// Update calls this directly with the lowercased text of the current option, so it must be
        /// assigned before the first confirm press.
        /// </summary>
        public ButtonPressed OnButtonPressed;

        /// <summary>
        /// Called at the end of every queued rebuild in Update, so it must be assigned before one
        /// completes.
        /// </summary>
        public MenuCleared ClearedMenu;
        /// <summary>
        /// Names added while DelayTimer is positive wait here, in call order, until Update rebuilds
        /// the menu.
        /// </summary>
        private Queue<string> Add_Menu_Queue = new Queue<string>();
        /// <summary>
        /// Filled only by the Vector2 overload; the rebuild pairs these positions with names by
        /// dequeue order, so they go to the first names taken from Add_Menu_Queue.
        /// </summary>
        private Queue<Vector2> Add_Menu_Queue_Vector = new Queue<Vector2>();
        /// <summary>
        /// Set by the bool and float overloads and read only during the queued rebuild, so the last
        /// such call before the rebuild decides the start x and spin direction of every queued
        /// item.
        /// </summary>
        private bool MoveTextRight = false;
        /// <summary>
        /// Same last-call-wins rule as MoveTextRight: 0 selects the even 880-wide layout in the
        /// rebuild, any other value a fixed step per item.
        /// </summary>
        private float Spaceing = 0;
        private float LastXPos = 0;
        /// <summary>
        /// While this is zero or above, Update ignores all menu input and lowers it by dt instead;
        /// Clear_Buttons sets it to twice the delay.
        /// </summary>
        public float InputCountDown = 0;
        /// <summary>
        /// Cool-down after a left or right move: 100 units of dt must pass before another move is
        /// read, though confirm is still read meanwhile.
        /// </summary>
        private float releasetimer = 0;

        public bool Center = false;

        #endregion

        public MenuHanderClass(Game1 theparent, Vector2 drawpos)
        {
            Parent = theparent;
            DrawPos = drawpos;
            _Defaut_Draw_Pos = drawpos;
        }

        public void SetDefautOption(byte opt)
        {
            defaultoption = opt;
        }

        public void LoadContent(ContentManager Content)
        {
            // Must run before Width is read, since Width and ButtonSpacing are taken from this
            // texture.
            ButtonTexture = Content.Load<Texture2D>(@"imgs\gui\buttonup");
            // Vertical step between buttons: texture height plus a 10 pixel gap.
            ButtonSpacing = ButtonTexture.Height + 10;
            Width = ButtonTexture.Width;
        }

        /// <summary>
        /// Drops every built option with its animations and modifiers; the queues, DelayTimer,
        /// InputCountDown and DrawPos are left as they are.
        /// </summary>
        public void Clear()
        {
            Number_Of_Options = 0;
            LastXPos = 0;
            Current_Option = 0;
            Button_Texts.Clear();
            AniEngine.ClearAllAni();
            AniEngine.ClearAllMods();
            TextAni.Clear();
        }

        /// <summary>
        /// Starts a delayed rebuild: when no delay is running (DelayTimer at or below zero, the
        /// sentinel included) it discards anything queued and returns true; when one is already
        /// counting it returns false and the queue keeps growing. Either way input is blocked for
        /// twice the delay, e.g. Delay 500 sets DelayTimer 500 and InputCountDown 1000.
        /// </summary>
        public bool Clear_Buttons(float Delay)
        {
            Spaceing = 0;
            LastXPos = 0;
            InputCountDown = Delay * 2;
            if (DelayTimer <= 0)
            {
                DelayTimer = Delay;
                Add_Menu_Queue.Clear();
                Add_Menu_Queue_Vector.Clear();
                // With zero options Update skips input until the rebuild recreates the items;
                // TextAni itself is emptied later by the rebuild's call to Clear.
                Number_Of_Options = 0;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds an option spread evenly across the row, or only queues its name while a delay is
        /// running; right is stored for the queued rebuild, and Spaceing is reset so the rebuild
        /// uses the even layout.
        /// </summary>
        public void Add_Menu_Item(string button_name, bool right)
        {
            MoveTextRight = right;
            Spaceing = 0;
            if (DelayTimer <= 0)
            {
                Button_Texts.Add(button_name);
                int Padding = 200;

                // A lone option sits centred at x 640; each later add re-spaces every option so
                // the centres run from 200 to 1080.
                if (Number_Of_Options > 0)
                {
                    // Integer division of 880 by the count before the float conversion, so
                    // fractions are dropped; with 3 existing options ItemSpacing = 293.
                    float ItemSpacing = ((1280 - (Padding * 2)) / Number_Of_Options);

                    // The position given here is replaced straight away by the loop below, which
                    // re-spaces every option including this one.
                    TextAni.Add(new global::BelreRo.TextAnimation(Parent.FontPack.DebugFontLarge, button_name,
                    new Vector2(Padding + ItemSpacing - Parent.FontPack.DebugFontLarge.MeasureString(button_name).X / 2, DrawPos.Y + 400)));

                    for (int i = 0; i < TextAni.Count; i++)
                    {
                        float ItemOffset = 0;

                        if (i > 0)
                        {
                            // Example with 3 options: 880 / 2 = 440, so offsets 0, 440 and 880 put
                            // the centres at 200, 640 and 1080 once half of each measured width is
                            // subtracted.
                            ItemOffset = ((1280 - (Padding * 2)) / (TextAni.Count - 1)) * i;
                        }

                        TextAni[i]._Pos = new Vector2(Padding + ItemOffset - Parent.FontPack.DebugFontLarge.MeasureString(Button_Texts[i]).X / 2, DrawPos.Y + 400);
                    }
                }
                else
                {
                    TextAni.Add(new global::BelreRo.TextAnimation(Parent.FontPack.DebugFontLarge, button_name,
                    new Vector2(640 - Parent.FontPack.DebugFontLarge.MeasureString(button_name).X / 2, DrawPos.Y + 400)));
                }
                // TextAni[Number_Of_Options] is the item just appended, because the count is
                // incremented only afterwards.
                AniEngine.Add(TextAni[Number_Of_Options]);

                // Only the first option gets the gold colour and 1.2 scale modifiers, the same
                // highlight MoveUp and MoveDown give the current option.
                if (Number_Of_Options == 0)
                {
                    AniEngine.Add(new global::BelreRo.Modifyers.ModifyerColor(TextAni[0], new Color(255, 195, 0), 0, 2000, global::BelreRo.ModifyerEffects.Reverse));
                    AniEngine.Add(new global::BelreRo.Modifyers.ModifyerScale(TextAni[0], 1.2f, 0, 1000, global::BelreRo.ModifyerEffects.Reverse));
                }
                Number_Of_Options += 1;
            }
            else
            {
                // While delaying, only the name is queued; its position is worked out in Update's
                // rebuild.
                Add_Menu_Queue.Enqueue(button_name);
            }
        }

        /// <summary>
        /// Like the bool overload but with a fixed step: once there are two or more options, option
        /// i is centred at 200 + Space * i, and MoveTextRight is forced true for any queued
        /// rebuild.
        /// </summary>
        public void Add_Menu_Item(string button_name, float Space)
        {
            MoveTextRight = true;
            Spaceing = Space;
            if (DelayTimer <= 0)
            {
                Button_Texts.Add(button_name);
                int Padding = 200;

                if (Number_Of_Options > 0)
                {
                    float ItemSpacing = ((1280 - (Padding * 2)) / Number_Of_Options) + Space;

                    TextAni.Add(new global::BelreRo.TextAnimation(Parent.FontPack.DebugFontLarge, button_name,
                    new Vector2(Padding + ItemSpacing - Parent.FontPack.DebugFontLarge.MeasureString(button_name).X / 2, DrawPos.Y + 400)));

                    for (int i = 0; i < TextAni.Count; i++)
                    {
                        // Example with Space 500: centres at 200, 700 and 1200, so from the third
                        // option on the centres pass x 1280.
                        TextAni[i]._Pos = new Vector2(Padding + Space * i - Parent.FontPack.DebugFontLarge.MeasureString(Button_Texts[i]).X / 2, DrawPos.Y + 400);
                    }
                }
                else
                {
                    TextAni.Add(new global::BelreRo.TextAnimation(Parent.FontPack.DebugFontLarge, button_name,
                    new Vector2(640 - Parent.FontPack.DebugFontLarge.MeasureString(button_name).X / 2, DrawPos.Y + 400)));
                }
                AniEngine.Add(TextAni[Number_Of_Options]);

                if (Number_Of_Options == 0)
                {
                    AniEngine.Add(new global::BelreRo.Modifyers.ModifyerColor(TextAni[0], new Color(255, 195, 0), 0, 2000, global::BelreRo.ModifyerEffects.Reverse));
                    AniEngine.Add(new global::BelreRo.Modifyers.ModifyerScale(TextAni[0], 1.2f, 0, 1000, global::BelreRo.ModifyerEffects.Reverse));
                }
                Number_Of_Options += 1;
            }
            else
            {
                Add_Menu_Queue.Enqueue(button_name);
            }
        }

        /// <summary>
        /// Centres the option horizontally on pos.X at y pos.Y without re-spacing the others; while
        /// delaying, the name and position are queued together.
        /// </summary>
        public void Add_Menu_Item(string button_name, Vector2 pos)
        {
            if (DelayTimer <= 0)
            {
                Button_Texts.Add(button_name);

                TextAni.Add(new global::BelreRo.TextAnimation(Parent.FontPack.DebugFontLarge, button_name,
                    new Vector2(pos.X - Parent.FontPack.DebugFontLarge.MeasureString(button_name).X / 2, pos.Y)));

                AniEngine.Add(TextAni[Number_Of_Options]);

                if (Number_Of_Options == 0)
                {
                    AniEngine.Add(new global::BelreRo.Modifyers.ModifyerColor(TextAni[0], new Color(255, 195, 0), 0, 2000, global::BelreRo.ModifyerEffects.Reverse));
                    AniEngine.Add(new global::BelreRo.Modifyers.ModifyerScale(TextAni[0], 1.2f, 0, 1000, global::BelreRo.ModifyerEffects.Reverse));
                }
                Number_Of_Options += 1;
            }
            else
            {
                Add_Menu_Queue.Enqueue(button_name);
                Add_Menu_Queue_Vector.Enqueue(pos);
            }
        }

        /// <summary>
        /// Removes Opt's modifiers, gives it white and scale 1 modifiers, and makes it current; an
        /// Opt outside 0 to TextAni.Count - 1 throws from the List indexer.
        /// </summary>
        public void SetCurrentOptionSelected(int Opt)
        {
            AniEngine.RemoveMods(TextAni[Opt]);
            AniEngine.Add(new global::BelreRo.Modifyers.ModifyerColor(TextAni[Opt], Color.White, 0, 1000, global::BelreRo.ModifyerEffects.None));
            AniEngine.Add(new global::BelreRo.Modifyers.ModifyerScale(TextAni[Opt], 1f, 0, 1000, global::BelreRo.ModifyerEffects.None));
            Current_Option = Opt;
        }

        /// <summary>
        /// Moves the selection to the next lower index (left input in Update); at index 0 it plays
        /// the error sound instead.
        /// </summary>
        public void MoveUp()
        {
            if (Current_Option > 0)
            {
                if (TextAni.Count > 0)
                {
                    if (TextAni[Current_Option] != null)
                    {
                        // The old option's modifiers are removed before new ones are added, which
                        // stops its reversing highlight; it then gets white and scale 1, and the
                        // newly current option gets the gold and 1.2 highlight.
                        AniEngine.RemoveMods(TextAni[Current_Option]);
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.White, 0, 500, global::BelreRo.ModifyerEffects.None));
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 1f, 0, 500, global::BelreRo.ModifyerEffects.None)); 

                        Parent.Soundsystem.EffectSystem.Ui_Move.Play();

                        Current_Option -= 1;
                        
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], new Color(255, 195, 0), 0, 1000, global::BelreRo.ModifyerEffects.Reverse));
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 1.2f, 0, 1000, global::BelreRo.ModifyerEffects.Reverse));

                        // In the menu named levelselect every option is shifted 500 right of its
                        // current position, the same 500 step the rebuild subtracts per default
                        // option.
                        if (Parent.Menus.CurrentMenu == "levelselect")
                        {
                            for (int i = 0; i < TextAni.Count; i++)
                            {
                                AniEngine.Add(new global::BelreRo.Modifyers.ModifyerMovement(TextAni[i], TextAni[i]._Pos + new Vector2(500f, 0f), 0, 100f, global::BelreRo.ModifyerEffects.None));
                            }
                        }
                    }
                }
            }
            else
            {
                Parent.Soundsystem.EffectSystem.Ui_Error.Play();
            }
        }

        /// <summary>
        /// Mirror of MoveUp toward a higher index, bounded by Number_Of_Options - 1; in levelselect
        /// the row shifts 500 to the left.
        /// </summary>
        public void MoveDown()
        {
            if (Current_Option < Number_Of_Options - 1)
            {
                if (TextAni.Count > 0)
                {
                    if (TextAni[Current_Option] != null)
                    {
                        AniEngine.RemoveMods(TextAni[Current_Option]);
                        
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.White, 0, 500, global::BelreRo.ModifyerEffects.None));
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 1f, 0, 500, global::BelreRo.ModifyerEffects.None));

                        Parent.Soundsystem.EffectSystem.Ui_Move.Play();

                        Current_Option += 1;
                        
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], new Color(255, 195, 0), 0, 1000, global::BelreRo.ModifyerEffects.Reverse));
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 1.2f, 0, 1000, global::BelreRo.ModifyerEffects.Reverse));

                        if (Parent.Menus.CurrentMenu == "levelselect")
                        {
                            for (int i = 0; i < TextAni.Count; i++)
                            {
                                AniEngine.Add(new global::BelreRo.Modifyers.ModifyerMovement(TextAni[i], TextAni[i]._Pos - new Vector2(500f, 0f), 0, 100f, global::BelreRo.ModifyerEffects.None));
                            }
                        }
                    }
                }
            }
            else
            {
                Parent.Soundsystem.EffectSystem.Ui_Error.Play();
            }
        }

        public void ButtonSelected()
        {
        }

        /// <summary>
        /// Each call handles input first, then the delayed rebuild, then advances the animation
        /// engine by dt.
        /// </summary>
        public void Update(KeyboardState kb, KeyboardState lastkb, float dt)
        {
            // Input is read only once options exist and InputCountDown is below zero; otherwise
            // the countdown is lowered, so from 1000 with dt 16 it reaches -8 on the 63rd call and
            // input is read on the 64th.
            if (Number_Of_Options > 0 && InputCountDown < 0)
            {
                if (releasetimer <= 0)
                {
                    // A key counts only on the frame it goes down and the stick only on the frame
                    // it crosses -0.2, so holding a direction moves once.
                    if ((kb.IsKeyDown(Keys.Left) && lastkb.IsKeyUp(Keys.Left)) || (Parent.Pad1.ThumbSticks.Left.X < -0.2f && Parent.LastPad1.ThumbSticks.Left.X >= -0.2f) || (Parent.Pad1.DPad.Left == ButtonState.Pressed && Parent.LastPad1.DPad.Left == ButtonState.Released))
                    {
                        // The stick's vertical axis must be under 0.3 even for keyboard and D-pad
                        // presses, because this reads Pad1 whichever input fired.
                        if (Math.Abs(Parent.Pad1.ThumbSticks.Left.Y) < 0.3f)
                        {
                            // Left maps to MoveUp, which lowers the index.
                            MoveUp();
                            releasetimer = 100f;
                        }
                    }
                    else if ((kb.IsKeyDown(Keys.Right) && lastkb.IsKeyUp(Keys.Right)) || (Parent.Pad1.ThumbSticks.Left.X > 0.2f && Parent.LastPad1.ThumbSticks.Left.X <= 0.2f) || (Parent.Pad1.DPad.Right == ButtonState.Pressed && Parent.LastPad1.DPad.Right == ButtonState.Released))
                    {
                        if (Math.Abs(Parent.Pad1.ThumbSticks.Left.Y) < 0.3f)
                        {
                            MoveDown();
                            releasetimer = 100f;
                        }
                    }
                }
                else
                {
                    releasetimer -= dt;
                }

                // Confirm is checked outside the release cool-down, so it also works in the 100
                // units after a move.
                if ((kb.IsKeyDown(Keys.Enter) && lastkb.IsKeyUp(Keys.Enter)) || (Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released))
                {
                    OnButtonPressed(Button_Texts[Current_Option].ToLower());
                }
            }
            else
            {
                InputCountDown -= dt;
            }

            // Runs once, when a positive DelayTimer has counted down to zero or below; restoring
            // the sentinel stops it from repeating on later calls.
            if (DelayTimer <= 0 && DelayTimer != -10000)
            {
                // Clear drops the previous options before the queued ones are built.
                Clear();
                DelayTimer = -10000;
                int Padding = 200;
                float ItemSpacing;

                // With one queued name the divisor below would be zero, so 880 / 1 is used
                // instead; that item is index 0, so its target centre is still 200.
                if (Add_Menu_Queue.Count == 1)
                {
                    ItemSpacing = ((1280 - (Padding * 2)) / Add_Menu_Queue.Count);
                }
                else
                {
                    // Example with 3 queued names: 880 / 2 = 440, giving target centres 200, 640
                    // and 1080; the division is integer before the float conversion.
                    ItemSpacing = ((1280 - (Padding * 2)) / (Add_Menu_Queue.Count - 1));
                }

                while (Add_Menu_Queue.Count > 0)
                {
                    string name = Add_Menu_Queue.Dequeue();
                    Button_Texts.Add(name);

                    // Queued positions go in order to the first names dequeued; every other name
                    // starts at negative x, off the left of the row.
                    if (Add_Menu_Queue_Vector.Count > 0)
                    {
                        Vector2 pos = Add_Menu_Queue_Vector.Dequeue();
                        TextAni.Add(new global::BelreRo.TextAnimation(Parent.FontPack.DebugFontLarge, name,
                                        new Vector2(pos.X - Parent.FontPack.DebugFontLarge.MeasureString(name).X / 2, pos.Y)));
                    }
                    else
                    {
                        if (MoveTextRight)
                        {
                            // Right-moving items start centred at x -640; the others start at
                            // -1640 plus half their width.
                            TextAni.Add(new global::BelreRo.TextAnimation(Parent.FontPack.DebugFontLarge, name,
                                            new Vector2(-640 - Parent.FontPack.DebugFontLarge.MeasureString(name).X / 2, DrawPos.Y + 400)));
                        }
                        else
                        {
                            TextAni.Add(new global::BelreRo.TextAnimation(Parent.FontPack.DebugFontLarge, name,
                                            new Vector2(-1640 + Parent.FontPack.DebugFontLarge.MeasureString(name).X / 2, DrawPos.Y + 400)));
                        }
                    }
                    AniEngine.Add(TextAni[Number_Of_Options]);

                    if (MoveTextRight)
                    {
                        // 16π radians is eight full turns, positive when MoveTextRight is set and
                        // negative otherwise.
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerRotation(TextAni[Number_Of_Options], (float)(16 * Math.PI), 0, 1000, global::BelreRo.ModifyerEffects.None));
                    }
                    else
                    {
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerRotation(TextAni[Number_Of_Options], (float)(-16 * Math.PI), 0, 1000, global::BelreRo.ModifyerEffects.None));
                    }

                    if (Spaceing == 0)
                    {
                        // Even layout target centre: 200 + ItemSpacing * index, minus half the
                        // text width.
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerMovement(TextAni[Number_Of_Options],
                        new Vector2(Padding + ItemSpacing * Number_Of_Options - Parent.FontPack.DebugFontLarge.MeasureString(name).X / 2, DrawPos.Y + 400), 0, 1000, global::BelreRo.ModifyerEffects.None));
                    }
                    else
                    {
                        if (MoveTextRight)
                        {
                            // The fixed-step target is a left x of 100 + Spaceing * (index + 1),
                            // moved left by 500 per default option; with Spaceing 500 and
                            // defaultoption 2, option 0 lands at -400 and option 2 at 600.
                            AniEngine.Add(new global::BelreRo.Modifyers.ModifyerMovement(TextAni[Number_Of_Options],
                            new Vector2(Padding - 100 + Spaceing * (Number_Of_Options + 1) - defaultoption * 500, DrawPos.Y + 400), 0, 1000, global::BelreRo.ModifyerEffects.None));
                        }
                        else
                        {
                            AniEngine.Add(new global::BelreRo.Modifyers.ModifyerMovement(TextAni[Number_Of_Options],
                            new Vector2(Padding - 100 + (Spaceing * (Number_Of_Options + 1)),
                                DrawPos.Y + 400), 0, 1000, global::BelreRo.ModifyerEffects.None));
                        }
                    }

                    // The default option's highlight is added as it is built; if defaultoption is
                    // not below the number queued, no option is highlighted and Current_Option
                    // ends up past the last option.
                    if (Number_Of_Options == defaultoption)
                    {
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerColor(TextAni[defaultoption], new Color(255, 195, 0), 1000, 2000, global::BelreRo.ModifyerEffects.Reverse));
                        AniEngine.Add(new global::BelreRo.Modifyers.ModifyerScale(TextAni[defaultoption], 1.2f, 1000, 1000, global::BelreRo.ModifyerEffects.Reverse));
                    }
                    Number_Of_Options += 1;
                }

                // ClearedMenu runs before Current_Option is set, so a handler reading it sees the
                // 0 left by Clear rather than the default option.
                ClearedMenu();
                Current_Option = defaultoption;
                // Reset so that a later rebuild without SetDefautOption selects option 0.
                defaultoption = 0;
            }
            else if (DelayTimer > 0)
            {
                // Counts down only while positive; e.g. 10 minus dt 16 gives -6, and the rebuild
                // runs on the next call.
                DelayTimer -= dt;
            }
            // The engine advances on every call, including while input is blocked or a rebuild is
            // pending.
            AniEngine.Update(dt);
        }

        public void Draw(ref SpriteBatch sb)
        {
            AniEngine.Render(ref sb);
        }
    }
        //End of Class
}
//End of NameSpace
