using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CtorGame
{
	/// <summary>
	/// One grid cell with its own drawing layers and a grid of slime pixels, each pixel holding a
	/// reference to the Chip that owns it (null means empty). Neighbour links north/south/west/east
	/// must be set before grow is called, since growth reads them without null checks.
	/// </summary>
	public class Box
	{
		public int left, right, top, bottom;
		public Box north, south, west, east;

		public static float circle_ratio = 0.7f;
		public static float border_ratio = 0.1f;

		private int goo_growth_amount;
		private int bot_growth_amount;
		private Random random;

		public Image image;
		private int image_size, box_size;
		private WriteableBitmap picture;
		private Int32Rect area;
		private int stride;
		private byte[] dots;
		private int dot_size;

		public Chip[ , ] pixels;
		private string[ , ] pattern;

		public Rectangle square;
		public Ellipse circle;
		public TextBlock add_icon;
		public TextBlock move_icon;

		public Box()
		{
			goo_growth_amount = 2;
			bot_growth_amount = 2;
			random = new Random();
			dot_size = 2;
			// создаем "лекало" для формы каждого игрока
			pattern = new string[2, 27];
			pattern[0, 0] =  ". . . . . . . . . . . . . . O . . . . . . . . . . . .";
			pattern[0, 1] =  ". . . . . . . . . . . . . O . . . . . . . . . . . . .";
			pattern[0, 2] =  ". . . . . . . . . . O O O . O O O . . . . . . . . . .";
			pattern[0, 3] =  ". . . . . . . . . O O O O O O O O O . . . . . . . . .";
			pattern[0, 4] =  ". . . . . . . . O O O O O O O O O . . . . . . . . . .";
			pattern[0, 5] =  ". . . . . . . . O O O O O O O O . . . . . . . . . . .";
			pattern[0, 6] =  ". . . . . . . . O O O O O O O O O . . . . . . . . . .";
			pattern[0, 7] =  ". . . . . . . . . O O O O O O O O O . . . . . . . . .";
			pattern[0, 8] =  ". . . . . . . . . . O O O O O O O . . . . . . . . . .";
			pattern[0, 9] =  ". . . . . . . . . . . O O . O O . . . . . . . . . . .";
			pattern[0, 10] = ". . . . . . . . . . . . . . . . . . . . . . . . . . .";
			pattern[0, 11] = ". . . . . O . . O O O O O . O O O O O . . O . . . . .";
			pattern[0, 12] = ". . . . O O O . O O O O O . O O O O O . O O O . . . .";
			pattern[0, 13] = ". . . . O O O . O O O O O . O O O O O . O O O . . . .";
			pattern[0, 14] = ". . . . O O O . O O O O O . O O O O O . O O O . . . .";
			pattern[0, 15] = ". . . . O O O . O O O O O . O O O O O . O O O . . . .";
			pattern[0, 16] = ". . . . O O O . . . . . . . . . . . . . O O O . . . .";
			pattern[0, 17] = ". . . . O O O . O O O O O . O O O O O . O O O . . . .";
			pattern[0, 18] = ". . . . O O O . O O O O O . O O O O O . O O O . . . .";
			pattern[0, 19] = ". . . . . O . . O O O O O . O O O O O . . O . . . . .";
			pattern[0, 20] = ". . . . . . . . O O O O O . O O O O O . . . . . . . .";
			pattern[0, 21] = ". . . . . . . . O O O O O . O O O O O . . . . . . . .";
			pattern[0, 22] = ". . . . . . . . . . . . . . . . . . . . . . . . . . .";
			pattern[0, 23] = ". . . . . . . . . O O O . . . O O O . . . . . . . . .";
			pattern[0, 24] = ". . . . . . . . . O O O . . . O O O . . . . . . . . .";
			pattern[0, 25] = ". . . . . . . . . . O . . . . . O . . . . . . . . . .";
			pattern[0, 26] = ". . . . . . . . . . . . . . . . . . . . . . . . . . .";
			pattern[1, 0] =  ". . . . X . . . . . . . . . . . . . . . X . . . . . .";
			pattern[1, 1] =  ". . . . . X . . . . . . . . . . . . . X . . . . . . X";
			pattern[1, 2] =  ". . . . . . X . . . . . . . . . . . X . . . . . . X .";
			pattern[1, 3] =  ". . . . . . . X . . . . . . . . . X . . . . . . X . .";
			pattern[1, 4] =  ". . . . . . . . X . . . . . . . . X . . . . . X . . .";
			pattern[1, 5] =  ". . . . . . . . . X X . . . . . X . . . . . X . . . .";
			pattern[1, 6] =  ". . . . . . . . . . . X . . . . X . . . . . X . . . .";
			pattern[1, 7] =  ". . . . . . . . . . X X X . . X X . . . . . X . . . .";
			pattern[1, 8] =  ". . . . . . . . . X X X X X X X X X . . . X . . . . .";
			pattern[1, 9] =  "X X X X X . . . X X X X X X X X X X X . X . . . . . .";
			pattern[1, 10] = ". . . . . X X X X X X X X X X X X X X X . . . . . . .";
			pattern[1, 11] = ". . . . . . . X X X X X X X X X X X X X . . . . . . X";
			pattern[1, 12] = ". . . . . . . X X X X X X X X X X X X X X . . . . X .";
			pattern[1, 13] = ". . . . . . . X X X X X X X X X X X X X X X X X X . .";
			pattern[1, 14] = ". . . . . . X X X X X X X X X X X X X X X X . . . . .";
			pattern[1, 15] = ". . . . . . X X X X X X X X X X X X X X X . . . . . .";
			pattern[1, 16] = ". . . . . . X X X X X X X X X X X X X X . . . . . . .";
			pattern[1, 17] = ". . . . . . . X X X X X X X X X X X X X . . . . . . .";
			pattern[1, 18] = ". . . . . . . X X X X X X X X X X X X X . . . . . . .";
			pattern[1, 19] = ". . . . . . X X X X X X X X X X X . . . X . . . . . .";
			pattern[1, 20] = ". . . . X X . . . X X X X X X . . . . . . X . . . . .";
			pattern[1, 21] = ". . . X . . . . . . . X X X X . . . . . . . X . . . .";
			pattern[1, 22] = ". . . X . . . . . . . . X X X . . . . . . . . X . . .";
			pattern[1, 23] = ". . X . . . . . . . . . . X . . . . . . . . . X . . .";
			pattern[1, 24] = ". X . . . . . . . . . . . X . . . . . . . . . . X . .";
			pattern[1, 25] = "X . . . . . . . . . . . . . X . . . . . . . . . . X .";
			pattern[1, 26] = ". . . . . . . . . . . . . . X . . . . . . . . . . . X";
		}

		public void make_view(Canvas canvas)
		{
			make_view(canvas, true);
		}

		public void make_view(Canvas canvas, bool real)
		{
			// A non-square cell is drawn as a square of the shorter side.
			int size = Math.Min(right - left + 1, bottom - top + 1);

			// оформление ячейки
			square = new Rectangle();
			square.SetValue(Canvas.LeftProperty, (double)left);
			square.SetValue(Canvas.TopProperty, (double)top);
			square.Width = size;
			square.Height = size;
			square.Fill = new SolidColorBrush(real ? Color.FromArgb(255, 255, 255, 255) : Color.FromArgb(255, 224, 224, 224));
			square.Stroke = new SolidColorBrush(Color.FromArgb(255, 192, 192, 192));
			canvas.Children.Add(square);

			// изображение клетки
			make_image(canvas, left + 1, top + 1, size - 2);
			// The pixel layer is built even when circles are used, so switching modes only needs a
			// visibility change.
			if (!Party.is_pixel_fight)
				image.Visibility = Visibility.Collapsed;

			// оформление клетки
			int circle_size = (int)(circle_ratio * size);
			// With circle_ratio 0.7 and size 50: circle_size 35, shift 7, border 5.
			int shift = (size - circle_size) / 2;
			int border = (int)(border_ratio * size);
			circle = new Ellipse();
			circle.SetValue(Canvas.LeftProperty, (double)(left + shift));
			circle.SetValue(Canvas.TopProperty, (double)(top + shift));
			circle.Width = circle_size;
			circle.Height = circle_size;
			circle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
			circle.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
			circle.StrokeThickness = border;
			circle.Visibility = Visibility.Collapsed;
			canvas.Children.Add(circle);

			// иконка разрешенного добавления фигуры
			add_icon = new TextBlock();
			add_icon.SetValue(Canvas.LeftProperty, (double)left);
			// The 10 and 8 offsets roughly centre a 16-point glyph vertically; "^" sits lower in
			// its line box than "+", so it gets a smaller offset.
			add_icon.SetValue(Canvas.TopProperty, (double)(top + size / 2 - 10));
			add_icon.Width = size;
			add_icon.Height = size;
			add_icon.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 128, 128));
			add_icon.FontSize = 16;
			add_icon.FontWeight = FontWeights.Bold;
			add_icon.TextAlignment = TextAlignment.Center;
			add_icon.Text = "+";
			canvas.Children.Add(add_icon);

			// иконка разрешенного перемещения фигуры
			move_icon = new TextBlock();
			move_icon.SetValue(Canvas.LeftProperty, (double)left);
			move_icon.SetValue(Canvas.TopProperty, (double)(top + size / 2 - 8));
			move_icon.Width = size;
			move_icon.Height = size;
			move_icon.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 128, 128));
			move_icon.FontSize = 16;
			move_icon.FontWeight = FontWeights.Bold;
			move_icon.TextAlignment = TextAlignment.Center;
			move_icon.Text = "^";
			canvas.Children.Add(move_icon);
		}

		public void draw_view(int team, float life, int touch)
		{
			if (Party.is_pixel_fight)
			{ // рисуем слизь и ее границы для пиксельного боя
				// Both steps are needed: paint_picture only fills the byte buffer, and
				// draw_picture copies it into the bitmap that is shown.
				paint_picture(life);
				draw_picture();
				switch (team)
				{
					case Team.Owner: // граница для первого игрока
						square.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
						break;
					case Team.Guest: // граница для второго игрока
						square.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
						break;
					default: // нет границы
						square.Stroke = new SolidColorBrush(Color.FromArgb(255, 192, 192, 192));
						break;
				}
			}
			else
			{ // рисуем круг для беспиксельного боя
				switch (team)
				{
					case Team.Owner: // размер и цвет круга первого игрока
						// Tint fades from white toward the team colour as life rises from 0 to 1.
						circle.Fill = new SolidColorBrush(Color.FromArgb(255, intensity(life), intensity(life), 255));
						circle.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
						circle.Visibility = Visibility.Visible;
						break;
					case Team.Guest: // размер и цвет круга второго игрока
						circle.Fill = new SolidColorBrush(Color.FromArgb(255, 255, intensity(life), intensity(life)));
						circle.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
						circle.Visibility = Visibility.Visible;
						break;
					default: // пустая клетка невидима
						circle.Visibility = Visibility.Collapsed;
						break;
				}
			}

			// touch 1 shows the add icon and touch 2 the move icon; any other value hides both.
			switch (touch)
			{
			    case 1: // разрешено добавление
			        add_icon.Visibility = Visibility.Visible;
			        move_icon.Visibility = Visibility.Collapsed;
			        break;
			    case 2: // разрешено перемещение
			        add_icon.Visibility = Visibility.Collapsed;
			        move_icon.Visibility = Visibility.Visible;
			        break;
				default:
			        add_icon.Visibility = Visibility.Collapsed;
			        move_icon.Visibility = Visibility.Collapsed;
			        break;
			}
		}

		// создание базового изображения клетки
		private void make_image(Canvas canvas, int left, int top, int size)
		{
			image_size = size;
			// Each slime pixel covers dot_size (2) by 2 screen dots, so a 48-dot image gives a 24
			// by 24 pixel grid. An odd size leaves the last row and column of dots unpainted.
			box_size = image_size / 2;
			pixels = new Chip[box_size,box_size];
			// pixels must exist before reset runs, and reset(null) leaves every pixel empty.
			reset(null);

			image = new Image();
			image.SetValue(Canvas.LeftProperty, (double)left);
			image.SetValue(Canvas.TopProperty, (double)top);
			image.Width = image_size;
			image.Height = image_size;
			picture = new WriteableBitmap(image_size, image_size, 300, 300, PixelFormats.Bgra32, null);
			// Bgra32 uses four bytes per dot, so the buffer and the stride are both scaled by 4.
			dots = new byte[image_size * image_size * 4];
			area = new Int32Rect(0, 0, picture.PixelWidth, picture.PixelHeight);
			stride = image_size * 4;

			clear_picture();
			draw_picture();

			image.Source = picture;
			canvas.Children.Add(image);
		}

		// показ слоя с изображением клетки
		private void draw_picture()
		{
			picture.WritePixels(area, dots, stride, 0);
		}

		// очистка слоя с изображением клетки
		private void clear_picture()
		{
			clear_picture(255, 255, 255);
		}

		// очистка слоя с изображением клетки
		private void clear_picture(byte r, byte g, byte b)
		{
			for (int j = 0; j < image_size; j++)
			{
				for (int i = 0; i < image_size; i++)
				{
					put_dot(i, j, r, g, b);
				}
			}
		}

		// рисование слизи на клетке
		private void paint_picture(float life)
		{
			for (int m = 0; m < box_size; m++)
			{
				for (int n = 0; n < box_size; n++)
				{
					// The pixel array is read as [column, row], matching put_pixel(m = column, n =
					// row).
					if (pixels[n, m] == null)
						skip_pixel(n, m);
					else if (pixels[n, m].team == Team.Owner)
						put_pixel(n, m, intensity(pixels[n, m].life), intensity(pixels[n, m].life), 255);
					else if (pixels[n, m].team == Team.Guest)
						put_pixel(n, m, 255, intensity(pixels[n, m].life), intensity(pixels[n, m].life));
				}
			}
		}

		// пересоздание фигуры на каждом указанном месте
		public void reset(Chip chip)
		{
			// All pixels that the pattern switches on get the same Chip reference, so a later
			// change to that Chip's team or life shows on all of them.
			for (int m = 0; m < box_size; m++)
			{
				for (int n = 0; n < box_size; n++)
				{
					if (chip == null) // если фигура не указана
						pixels[n, m] = null; // пиксель пустой
					else if (pattern[chip.team, m][n * 2] == '.') // если пиксель выключен по форме
						pixels[n, m] = null; // пиксель пустой
					else
						pixels[n, m] = chip; // пиксель создается
				}
			}
		}

		// вырастить слизь из фигуры
		public void grow(Chip chip)
		{
			// Only a team-0 chip grows into neighbouring cells directly; slime of team 1 is spread
			// afterwards by grow_goo regardless of the chip passed.
			if (chip != null && chip.team == Team.Owner)
				grow_bot(chip, bot_growth_amount);
			grow_goo(goo_growth_amount);
			// fight runs last so it sees this turn's growth.
			fight();
		}

		// вырастить слизь сначала внутри клетки,
		// затем на соседних клетках
		private void grow_goo(int amount)
		{
			grow_goo_local(amount);
			grow_goo_global(amount);
		}

		// вырастить определенное число пикселей слизи
		private void grow_goo_global(int amount)
		{
			// перебрать все пиксели случайным образом
			int count = 0;
			// Both the row order and the column order are shuffled, so edge pixels do not always
			// spread in the same scan order.
			foreach (int m in random_row(0, box_size))
			{
				foreach (int n in random_row(0, box_size))
				{
					// если пиксель занят вторым игроком
					if (pixels[n, m] != null && pixels[n, m].team == Team.Guest)
					{
						// пиксели на краю клетки прорастают в соседнюю клетку
						if (m == 0 && grow_pixel_global(n, m, north, n, box_size - 2)) // верхний край клетки
						{
							count++;
							if (count >= amount)
								return;
						}
						if (m == box_size - 1 && grow_pixel_global(n, m, south, n, 1)) // нижний край клетки
						{
							count++;
							if (count >= amount)
								return;
						}
						if (n == 0 && grow_pixel_global(n, m, west, box_size - 2, m)) // левый край клетки
						{
							count++;
							if (count >= amount)
								return;
						}
						if (n == box_size - 1 && grow_pixel_global(n, m, east, 1, m)) // правый край клетки
						{
							count++;
							if (count >= amount)
								return;
						}
					}
				}
			}
		}

		// закрыть отдельный пиксель соседней клетки слизью
		private bool grow_pixel_global(int m, int n, Box target, int tm, int tn)
		{
			// An empty target counts as a success even when the coin toss skips the copy, so
			// amount limits attempts, not pixels actually placed.
			if (target.pixels[tm ,tn] == null)
			{
				if (half())
					target.pixels[tm, tn] = pixels[m, n];
				return true;
			}
			return false;
		}

		// вырастить определенное число пикселей слизи
		private void grow_goo_local(int amount)
		{
			// сначала заполнение посередине пустот с нулевым числом своих соседей
			int count = 0;
			// Sparse pixels with fewer own neighbours get to grow first. Each stage counts
			// attempts against the shared amount, and a failed coin toss still uses one up.
			foreach (int[] coords in find_grow_coords(Team.Guest, 0))
			{
				if (half())
					grow_cell_local(coords[0], coords[1]);
				count++;
				if (count >= amount)
					return;
			}

			// затем заполнение посередине пустот с одним своим соседом
			foreach (int[] coords in find_grow_coords(Team.Guest, 1))
			{
				if (half())
					grow_cell_local(coords[0], coords[1]);
				count++;
				if (count >= amount)
					return;
			}

			// затем заполнение посередине пустот с двумя своими соседями
			foreach (int[] coords in find_grow_coords(Team.Guest, 2))
			{
				if (half())
					grow_cell_local(coords[0], coords[1]);
				count++;
				if (count >= amount)
					return;
			}

			// затем заполнение посередине пустот с тремя своими соседями
			foreach (int[] coords in find_grow_coords(Team.Guest, 3))
			{
				if (half())
					grow_cell_local(coords[0], coords[1]);
				count++;
				if (count >= amount)
					return;
			}
		}

		// найти пиксели с правом роста случайным образом
		private List<int[]> find_grow_coords(int team, int treshold)
		{
			// Only interior pixels, 1 to box_size - 2, are listed, because count_neighbors reads
			// all eight neighbours with no bounds check.
			var list = new List<int[]>();
			// перебираем все возможные пиксели
			foreach (int m in random_row(1, box_size - 1))
			{
				foreach (int n in random_row(1, box_size - 1))
				{
					// если пиксель может быть закрашен
					if (can_grow_cell_local(n, m, team, treshold))
					{
						list.Add(new int[] { n, m });
					}
				}
			}
			return list;
		}

		// способен ли пиксель к росту
		// 1) пиксель принадлежит заданному игроку
		// 2) число его своих соседей равно посланному
		// 3) рядом с ним есть свободная позиция
		private bool can_grow_cell_local(int i, int j, int team, int treshold)
		{
			// если пиксель отсутствует
			if (pixels[i, j] == null)
				return false;
			// если пиксель принадлежит сопернику
			if (pixels[i, j].team != team)
				return false;

			// найдем число своих пикселей
			int count = count_neighbors(i, j, team);

			// если их столько, сколько нужно
			if (count != treshold)
				return false;

			// найдем число пустых соседей
			count = count_neighbors(i, j, Team.None);
			if (count == 0)
				return false;

			return true;
		}

		// закрасить клеточку с данной позиции
		private void grow_cell_local(int i, int j)
		{
			// This can only come back null if the grid changed after the candidate was found; an
			// earlier growth this turn may have filled the spot.
			int[] coords = get_neighbor_coords(i, j, Team.None);
			if (coords != null)
				pixels[coords[0], coords[1]] = pixels[i, j];
		}

		// вырастить на соседних клетках определенное число пикселей фигуры
		private void grow_bot(Chip chip, int amount)
		{
			// случайные попытки роста в каждом направлении
			int count = 0;
			// At most 4 * amount random attempts are made, so a cell surrounded by full neighbours
			// ends the loop without reaching amount.
			for (int k = 0; k < 4 * amount; k++)
			{
				switch (random.Next(4))
				{
					case 0:
						if (grow_bot_step(chip, north))
							count++;
						break;
					case 1:
						if (grow_bot_step(chip, south))
							count++;
						break;
					case 2:
						if (grow_bot_step(chip, west))
							count++;
						break;
					case 3:
						if (grow_bot_step(chip, east))
							count++;
						break;
				}
				if (count >= amount)
					return;
			}
		}

		// вырастить фигуру на соседней клетке
		private bool grow_bot_step(Chip chip, Box target)
		{
			// найдем случайный пустой пиксель
			var ij = target.find_empty_pixel_random();
			if (ij == null)
				return false;
			// закрашиваем пиксель цветом
			int m = ij[1], n = ij[0];
			target.pixels[n, m] = chip;
			return true;
		}

		// найти все закрашенные пиксели
		// если пиксель окружен тремя и более пикселями противника,
		// он переходит к противнику
		private void fight()
		{
			// Pixels are updated in place while scanning, so a pixel taken over early can count
			// toward surrounding later pixels in the same pass; the random order spreads that bias
			// out.
			foreach (int m in random_row(1, box_size - 1))
			{
				foreach (int n in random_row(1, box_size - 1))
				{
					// если пиксель закрашен
					if (pixels[n, m] != null)
					{
						// если пиксель бота
						if (pixels[n, m].team == Team.Owner)
						{
							// найти число соседей
							int count = count_neighbors(n, m, Team.Guest);
							// если их число больше или равно 3
							if (count >= 3)
							{
								// выбрать случайного соседа
								var coords = get_neighbor_coords(n, m, Team.Guest);
								// если есть сосед
								if (coords != null)
									// заменить пиксель соседом
									pixels[n, m] = pixels[coords[0], coords[1]];
							}
						}
						// если пиксель юзверя
						else if (pixels[n, m].team == Team.Guest)
						{
							// найти число соседей
							int count = count_neighbors(n, m, Team.Owner);
							// если их число больше или равно 3
							if (count >= 3)
							{
								// выбрать случайного соседа
								var coords = get_neighbor_coords(n, m, Team.Owner);
								// если есть сосед
								if (coords != null)
									// заменить пиксель соседом
									pixels[n, m] = pixels[coords[0], coords[1]];
							}
						}
					}
				}
			}
		}

		// посчитать соседей указанного цвета вокруг пикселя заданной позиции
		private int count_neighbors(int i0, int j0, int team)
		{
			int count = 0;
			// Callers must keep i0 and j0 between 1 and box_size - 2, or the array read goes out
			// of range.
			for (int j = j0 - 1; j <= j0 + 1; j++)
				for (int i = i0 - 1; i <= i0 + 1; i++)
					if (i != i0 || j != j0)
						// если сосед пустой, а нужны пустые
						if (pixels[i, j] == null && team == Team.None)
							count++;
						// если у соседа нужный цвет
						else if (pixels[i, j] != null && pixels[i, j].team == team)
							count++;
			return count;
		}

		// найти случайного соседа определенного цвета
		private int[] get_neighbor_coords(int i0, int j0, int team)
		{
			var list = new List<int[]>();
			for (int j = j0 - 1; j <= j0 + 1; j++)
				for (int i = i0 - 1; i <= i0 + 1; i++)
					if (i != i0 || j != j0)
						// если сосед пустой, а нужны пустые
						if (pixels[i, j] == null && team == Team.None)
							list.Add(new int[]{ i, j });
						// если у соседа нужный цвет
						else if (pixels[i, j] != null && pixels[i, j].team == team)
							list.Add(new int[]{ i, j });
			if (list.Count == 0)
				return null;
			if (list.Count == 1)
				return list[0];
			// Random.Next(count) returns 0 to count - 1, so every index is valid.
			return list[random.Next(list.Count)];
		}

		// найти случайный пустой пиксель
		public int[] find_empty_pixel_random()
		{
			var list = new List<int[]>();
			// перебираем все их пиксели
			for (int m = 0; m < box_size; m++)
			{
				for (int n = 0; n < box_size; n++)
				{
					if (pixels[n, m] == null)
						list.Add(new int[] { n, m });
				}
			}
			if (list.Count == 0)
				return null;
			if (list.Count == 1)
				return list[0];
			return list[random.Next(list.Count)];
		}

		// занять пиксель определенным цветом
		private void put_pixel(int m, int n, byte r, byte g, byte b)
		{
			for (int j = n * dot_size; j < n * dot_size + dot_size; j++)
			{
				for (int i = m * dot_size; i < m * dot_size + dot_size; i++)
				{
					put_dot(i, j, r, g, b);
				}
			}
		}

		// освободить пиксель
		private void skip_pixel(int m, int n)
		{
			for (int j = n * dot_size; j < n * dot_size + dot_size; j++)
			{
				for (int i = m * dot_size; i < m * dot_size + dot_size; i++)
				{
					skip_dot(i, j);
				}
			}
		}

		// назначить позиции на холсте определенный цвет
		private void put_dot(int i, int j, byte r, byte g, byte b)
		{
			// Row-major BGRA layout: dot (i, j) starts at byte (j * image_size + i) * 4.
			int k = (j * image_size + i) * 4;
			dots[k] = b;
			dots[k + 1] = g;
			dots[k + 2] = r;
			dots[k + 3] = 255;
		}

		// сделать позицию на холсте прозрачной
		private void skip_dot(int i, int j)
		{
			int k = (j * image_size + i) * 4;
			dots[k] = 255;
			dots[k + 1] = 255;
			dots[k + 2] = 255;
			// Alpha 0 lets the square's fill show through where there is no slime.
			dots[k + 3] = 0;
		}

		// выпадает ли орел
		private bool half()
		{
			return random.Next(2) == 0;
		}

		// рассчитать интенсивность цвета
		private byte intensity(float value)
		{
			// life is expected in 0..1; 0 gives 255 (white) and 1 gives 0 (full colour). A value
			// outside that range wraps when cast to byte.
			return (byte)(255 * (1 - value));
		}

		public static List<int> random_row(int end)
		{
			return Party.random_row(end);
		}

		public static List<int> random_row(int start, int end)
		{
			return Party.random_row(start, end);
		}
	}
}
