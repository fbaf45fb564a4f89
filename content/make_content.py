#!/usr/bin/env python3
"""Writes the game's placeholder Content tree (none of the real art, sound or levels is in the
repository): blank PNG textures under every spelling the code loads, silent SoundEffect XNBs, XACT
engine/sound bank/wave bank, pass-through MGFX effects, particle XNBs for the ProjectMercury
stand-in, one plain level per name the menus list, a picture per level, and the three SpriteFonts
(content/fonts/*.spritefont built by `dotnet mgcb`).

Usage: make_content.py <output Content folder>. Skips all work while <output>.stamp is newer than
this script and the .spritefont files."""
import base64, colorsys, glob, os, struct, subprocess, sys, zlib

HERE = os.path.dirname(os.path.abspath(__file__))
OUT = os.path.normpath(sys.argv[1])
STAMP = OUT + '.stamp'
FONTS = sorted(glob.glob(os.path.join(HERE, 'fonts', '*.spritefont')))

# Textures: (width, height, RGBA, style, names). Style 'f' = frame: an 8-pixel border around a
# clear middle, for pictures drawn on top of others. Sizes follow what the code relies on:
# animation sheets are frames x frame width, wheels are 44 wide (Width/2 is the wheel radius), the
# bike frame is solid (its collision shape is traced from the pixels), tile sheets hold 26 x 4
# tiles of 64, turf 9 variants of 64, origins (320,140)/(320,180)/(640,360)/(48,64) are centres.
CLEAR, BG = (0, 0, 0, 0), (150, 170, 200, 255)
TEXTURES = [
    (64, 128, (200, 60, 60, 255), '', r'imgs\enemys\soldiers|imgs\enemys\Soldiers_levitate|imgs\enemys\Soldiers_levitateright'),
    (32, 8, (255, 0, 0, 255), '', r'imgs\enemys\lazer'),
    (104, 16, (0, 0, 0, 255), '', r'imgs\gui\infectionbarout'),
    (100, 12, (0, 200, 0, 255), '', r'imgs\gui\infectionbar'),
    (1000, 600, CLEAR, '', r'imgs\shaders\light'),
    (1280, 720, CLEAR, '', r'imgs\gui\nightshader'),
    (96, 128, (200, 170, 40, 255), '', r'imgs\gui\padlock'),
    (768, 128, (200, 170, 40, 255), '', r'imgs\gui\RemovePadlockAnimation'),  # 8 frames
    (128, 128, (255, 220, 80, 255), '', r'imgs\backdrops\sun'),
    (96, 96, (220, 220, 230, 255), '', r'imgs\backdrops\moon'),
    (32, 32, (255, 255, 255, 255), '', r'particals\flowerburst|particals\flowerburst01'),
    (48, 48, (60, 180, 60, 255), '', r'imgs\buttons\buttona'),
    (48, 48, (200, 50, 50, 255), '', r'imgs\buttons\buttonb'),
    (48, 48, (50, 80, 200, 255), '', r'imgs\buttons\buttonX'),
    (48, 48, (220, 200, 40, 255), '', r'imgs\buttons\buttonY'),
    (64, 40, (120, 120, 120, 255), '', r'imgs\buttons\rt|imgs\buttons\lt'),
    (32, 64, (150, 150, 150, 255), '', r'imgs\objs\switch'),
    (32, 64, (80, 200, 80, 255), '', r'imgs\objs\switchon'),
    (4, 4, (255, 255, 255, 255), '', r'imgs\gui\dot'),
    (4, 4, (0, 0, 0, 255), '', r'imgs\gui\black'),
    (1280, 720, BG, '', r'imgs\gui\splashscreen|imgs\gui\main menu'),
    (1280, 720, (240, 240, 240, 255), 'f', r'imgs\gui\bike Menu|imgs\gui\stage select|imgs\gui\credits'),
    (640, 360, (20, 20, 20, 255), '', r'imgs\levels\black'),
    (640, 360, (240, 240, 240, 255), 'f', r'imgs\gui\picholder'),
    (1032, 508, (0, 0, 0, 160), '', r'imgs\gui\blacklevel'),
    (900, 400, (240, 240, 240, 255), 'f', r'imgs\gui\mode'),
    (32, 32, (255, 215, 0, 255), '', r'imgs\gui\star|imgs\gui\coin'),
    (320, 160, (200, 60, 40, 255), '', '|'.join(r'imgs\bikes\gui\bike0%d' % i for i in range(1, 6))),
    (64, 64, (240, 240, 240, 255), '', r'imgs\gui\rightarrow'),
    (680, 80, (240, 240, 240, 200), '', r'imgs\gui\Gui_PressAToPlay'),
    (300, 50, (240, 240, 240, 255), '', r'imgs\gui\buttonup'),
    (256, 64, (255, 140, 0, 255), '', r'imgs\bikes\flames'),  # 4 frames
    (44, 44, (40, 40, 40, 255), '', '|'.join(r'imgs\bikes\bike%d\Wheel Small' % i for i in range(1, 6))),
    (130, 50, (200, 40, 40, 255), '', '|'.join(r'imgs\bikes\bike%d\Bike Small' % i for i in range(1, 6))),
    (60, 16, (120, 120, 120, 255), '', '|'.join(r'imgs\bikes\bike%d\Shock' % i for i in range(1, 6))),
    (540, 520, (235, 235, 220, 210), '', r'imgs\gui\ingamemenubox'),
    (1000, 180, (240, 240, 240, 220), '', r'imgs\gui\OSR logo'),
    (200, 60, (240, 240, 240, 220), '', r'imgs\gui\timer'),
    (384, 64, (230, 80, 20, 255), '', r'imgs\backdrops\lava spritesheet'),  # 6 frames
    (576, 64, CLEAR, '', r'imgs\platforms\Turf|imgs\platforms\Turf Snow|imgs\platforms\Turf Sand'),
    (256, 128, (240, 240, 240, 200), '', '|'.join(r'imgs\gui' '\\' + n for n in
        'accelerate break flipleft flipright reset reverse boostone boosttwo ghost'.split())),
    (128, 128, (255, 200, 0, 255), '', r'imgs\gui\goldmedal'),
    (128, 128, (200, 200, 200, 255), '', r'imgs\gui\silvermedal'),
    (128, 128, (170, 110, 50, 255), '', r'imgs\gui\bronzemedal'),
    (768, 64, (50, 50, 200, 255), '', r'imgs\bikes\person\playerleanbackanini'),  # 12 frames of player
    (64, 64, (50, 50, 200, 255), '', r'imgs\bikes\person\player'),
    (384, 128, (255, 255, 255, 255), '', r'imgs\backdrops\Finish Flag'),  # 6 frames
    (1088, 64, (255, 200, 0, 255), '', r'imgs\gui\token'),  # 17 frames
    (1280, 720, (10, 10, 40, 255), '', r'imgs\gui\nightsky'),
    (1664, 256, (120, 90, 60, 255), '', r'imgs\platforms\newtiles|imgs\platforms\tiles1|imgs\platforms\tiles2|imgs\platforms\tiles3'),
    (128, 256, (255, 255, 255, 255), '', r'imgs\backdrops\finishsprite'),
    (256, 128, (250, 250, 250, 200), '', r'imgs\backdrops\Clouds\Cloud 1|imgs\backdrops\Clouds\Cloud 2|imgs\backdrops\Clouds\Cloud 3'),
    (256, 128, (120, 120, 120, 200), '', '|'.join(r'imgs\backdrops\%s\clouds\cloud %d' % (s, i) for s in ('cave', 'dirt') for i in (1, 2, 3))),
    (128, 256, (40, 120, 40, 255), '', r'imgs\backdrops\tree|imgs\backdrops\left tree|imgs\backdrops\right tree|imgs\backdrops\ice tree'),
    (64, 128, (60, 160, 60, 255), '', r'imgs\backdrops\cactus 1|imgs\backdrops\cactus 2'),
    (256, 64, (230, 80, 20, 255), '', r'imgs\backdrops\Lava'),
    (256, 256, (150, 40, 10, 255), '', r'imgs\backdrops\underlava'),
    (64, 64, (200, 160, 90, 255), '', '|'.join(r'imgs\backdrops' '\\' + n for n in (
        'SIGN UP', 'sign down', 'sign left', 'sign right', 'SIGN UP Snow', 'sign down Snow', 'sign left Snow',
        'sign right Snow', 'sign danger', 'sign slow', 'sign danger snow', 'sign slow snow', 'SIGN UP flip',
        'sign down flip', 'sign left flip', 'sign right flip'))),
]
for s, sky, hills in (('Grass', (140, 190, 235), (70, 140, 70)), ('Dirt', (200, 180, 140), (140, 100, 60)),
                      ('Cave', (60, 50, 45), (100, 85, 70)), ('Ice', (200, 225, 245), (170, 200, 220))):
    TEXTURES.append((1280, 720, sky + (255,), '', r'imgs\backdrops\%s\Layers\Sky' % s))
    for i in (1, 2, 3):
        TEXTURES.append((1280, 300, tuple(c * (4 - i) // 3 for c in hills) + (255,), '', r'imgs\backdrops\%s\Layers\Layer %d' % (s, i)))

SOUNDS = (r'audio\effects\punch|audio\effects\unlocksound|audio\effects\ui\ScrollE|audio\effects\tokenpickup|'
          r'audio\effects\ui\cash-register-05|audio\effects\ui\car-brake-crash-04|audio\effects\ui\bigrig-ignition-01|'
          r'audio\effects\ui\enginestart|audio\effects\fire-01|Audio\Effects\ui\UI_Misc17|Audio\Effects\ui\UIerror4|'
          r'Audio\Effects\Tick|Audio\Effects\start|Audio\Effects\turretfire|audio\effects\jumpeffect|'
          + '|'.join(r'audio\effects\human\break' '\\' + n for n in ('bone crack', 'carrot1', 'muffledsnap', 'neck crack', 'snap neck'))
          + '|' + '|'.join(r'audio\effects\human\hit\body_hit_%d' % i for i in range(17, 22))
          + '|' + '|'.join(r'audio\effects\bike\creak%d' % i for i in (1, 2, 3))
          + '|' + '|'.join(r'audio\effects\bike\body_hit_0%d' % i for i in (4, 8, 9))
          + '|' + '|'.join(r'audio\effects\concrete\Footstep_Concrete_0%d' % i for i in range(1, 6))
          + '|' + '|'.join(r'audio\effects\explo\explo%d' % i for i in range(1, 5))).split('|')

# Effects: asset name -> float parameters the game sets.
EFFECTS = {r'Shaders\PlanetShader': ['round'], 'nightpixleshader': ['AmbiantLightLevel'],
           r'shaders\postshader': [], r'shaders\blackandwhiteshader': [], r'Shaders\engineshader': []}

# Particle assets (read by stubs/Mercury/ContentReaders/ParticleReaders.cs): name -> emitters of
# (kind, budget, term s, release quantity, release speed px/s); every emitter uses particals\flowerburst.
DUST = [('Point', 200, 0.8, 4, 60)]
PARTICLES = {
    r'particals\flameemitter': [('Point', 300, 0.6, 3, 80)], r'particals\exsplotion': [('Point', 300, 1.0, 40, 300)],
    r'particals\Lavatop': [('Point', 200, 1.0, 2, 60)], r'particals\Lava': [('Point', 200, 1.5, 2, 40)],
    r'particals\Snow': [('Point', 600, 5.0, 2, 50)], r'particals\medaleffect': [('Point', 300, 1.5, 30, 200)],
    r'particals\CampFire': [('Point', 200, 1.0, 2, 60)], r'particals\steam': [('Point', 200, 1.5, 2, 40)],
    r'particals\checkpoint': ('Cone', 200, 1.0, 20, 200), r'particals\getcoinemitter': ('Circle', 200, 0.8, 20, 150)}
for n in (r'particals\bikedust', r'particals\hitgrounddust', r'particals\Rockeffect', r'Particals\snowdust',
          r'Particals\hitgroundsnow', r'Particals\sandparticlas', r'Particals\hitgrounddust', r'Particals\rockeffect',
          r'Particals\hitgroundcave', r'Particals\bikedust'):
    PARTICLES[n] = DUST

CUES = ['Beach Bum', 'menu', 'The Whip Theme (Extended Version)', 'Chipper', 'Big Rock', 'Rocket',
        'Down Home Rockin', 'bike01', 'bike02', 'bike03', 'bike04', 'bike05']

LEVELS = {'normal': 'beginning|branch off|darkness|dont get burnt|hello world|hill climb|loop the loop|now thats a drop!|'
                    'ride the plank|skating ring|stepping stones|the hot planet',
          'crazy': 'crusher|dominoes|enigmatic|hammer|icy conudrum|props|skipping stones|slippery slope|speed bumps|'
                   'the planet of choice|which way is best',
          'unhinged': 'ascend|drain pipes|free wheel|high rollers|lava world|now thats weird|platformer|swings|this is hard',
          'games': 'ball|coin dash|flip|long jump|rotator|wheely'}
# Tokens per level as MenuClass registers them (TokenHandler.Add); a level's map must hold that many.
TOKENS = {'beginning': 5, 'branch off': 9, 'darkness': 5, 'dont get burnt': 3, 'hello world': 10, 'hill climb': 4,
          'loop the loop': 6, 'now thats a drop!': 6, 'ride the plank': 10, 'skating ring': 7, 'stepping stones': 4,
          'the hot planet': 3, 'crusher': 7, 'dominoes': 5, 'enigmatic': 6, 'hammer': 9, 'icy conudrum': 8, 'props': 8,
          'skipping stones': 4, 'slippery slope': 7, 'speed bumps': 5, 'the planet of choice': 6, 'which way is best': 6,
          'ascend': 6, 'drain pipes': 7, 'free wheel': 7, 'high rollers': 7, 'lava world': 5, 'now thats weird': 6,
          'platformer': 6, 'swings': 7, 'this is hard': 6}


def write(name, data):
    path = os.path.join(OUT, *name.replace('\\', '/').split('/'))
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb') as f:
        f.write(data)


def png(w, h, rgba, style=''):
    full = bytes(rgba) * w
    mid = bytes(rgba) * 8 + bytes(4) * (w - 16) + bytes(rgba) * 8 if style == 'f' else full
    raw = b''.join(b'\0' + (full if style == 'f' and (y < 8 or y >= h - 8) else mid) for y in range(h))
    chunk = lambda t, d: struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(raw, 9)) + chunk(b'IEND', b''))


def s7(s):  # .NET BinaryWriter string: 7-bit encoded length + UTF-8
    b, n, out = s.encode(), len(s.encode()), b''
    while n >= 0x80:
        out, n = out + bytes([n & 0x7F | 0x80]), n >> 7
    return out + bytes([n]) + b


def xnb(reader, payload):  # uncompressed DesktopGL XNB, one reader, no shared resources
    body = b'\x01' + s7(reader) + struct.pack('<i', 0) + b'\x00\x01' + payload
    return b'XNBd\x05\x00' + struct.pack('<I', 10 + len(body)) + body


RATE = 22050
PCM = bytes(RATE // 5 * 2)  # 200 ms of 16-bit mono silence


def sound():
    fmt = struct.pack('<HHIIHHH', 1, 1, RATE, RATE * 2, 2, 16, 0)
    return xnb('Microsoft.Xna.Framework.Content.SoundEffectReader',
               struct.pack('<I', len(fmt)) + fmt + struct.pack('<I', len(PCM)) + PCM
               + struct.pack('<iii', 0, len(PCM) // 2, 200))


GLSL = b'''#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
	gl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
}
'''


def effect(params):
    """MGFX v10 OpenGL: one pixel shader passing the sprite through (SpriteBatch keeps its own vertex
    shader), float parameters in one constant buffer, a Texture parameter, Technique1/Pass1."""
    i32 = lambda *v: struct.pack('<%di' % len(v), *v)
    n = len(params)
    body = i32(1) + s7('ps_uniforms_vec4') + struct.pack('<h', 16 * n) + i32(n) + b''.join(
        i32(k) + struct.pack('<H', 16 * k) for k in range(n)) if n else i32(0)
    body += i32(1) + b'\x00' + i32(len(GLSL)) + GLSL + b'\x01\x00\x00\x00\x00' + s7('ps_s0') + bytes([n])
    body += (b'\x01\x00' if n else b'\x00') + b'\x00'
    body += i32(n + 1) + b''.join(b'\x00\x03' + s7(p) + s7('') + i32(0) + b'\x01\x01' + i32(0, 0)
                                  + struct.pack('<f', 0) for p in params)
    body += b'\x03\x07' + s7('Texture') + s7('') + i32(0) + b'\x00\x00' + i32(0, 0)
    body += i32(1) + s7('Technique1') + i32(0, 1) + s7('Pass1') + i32(0, -1, 0) + b'\x00\x00\x00'
    blob = b'MGFX\x0a\x00' + i32(zlib.crc32(body) - (1 << 31)) + body + b'MGFX'
    return xnb('Microsoft.Xna.Framework.Content.EffectReader', i32(len(blob)) + blob)


def emitter(kind, budget, term, qty, speed):
    return s7(kind) + struct.pack('<ifif', budget, term, qty, speed) + s7(r'particals\flowerburst')


def particles(spec):
    if isinstance(spec, tuple):
        return xnb('ProjectMercury.ContentReaders.EmitterReader, ProjectMercury', emitter(*spec))
    return xnb('ProjectMercury.ContentReaders.ParticleEffectReader, ProjectMercury',
               struct.pack('<i', len(spec)) + b''.join(emitter(*e) for e in spec))


def xact():
    """AudioEngin.xgs (categories Global, Default, Music, enginesounds; public cue variables Volume,
    Pitch, Distance, OrientationAngle; global SpeedOfSound), Sound Bank.xsb (the 12 cues, each a
    one-entry compact-wave variation of track 0 in bank 'Wave Bank') and Wave Bank.xwb (that track)."""
    cats = ['Global', 'Default', 'Music', 'enginesounds']
    vars_ = [('Volume', 5, 1, -1e6, 1e6), ('Pitch', 5, 0, -1e6, 1e6), ('Distance', 5, 0, 0, 1e6),
             ('OrientationAngle', 5, 0, -180, 180), ('SpeedOfSound', 1, 343.5, 0, 1e6)]
    cat_off = 77
    var_off = cat_off + 10 * len(cats)
    names_off = var_off + 13 * len(vars_)
    cat_names = b''.join(c.encode() + b'\0' for c in cats)
    var_names = b''.join(v[0].encode() + b'\0' for v in vars_)
    xgs = (b'XGSF' + struct.pack('<HHHIIB7H', 0, 42, 0, 0, 0, 1, len(cats), len(vars_), 0, 0, 0, 0, 0)
           + struct.pack('<11I', cat_off, var_off, 0, 0, 0, 0, names_off, names_off + len(cat_names), 0, 0, 0)
           + b''.join(struct.pack('<BHHBHBB', 255, 0, 0, 0, 0, 0xB4, 2) for c in cats)
           + b''.join(struct.pack('<Bfff', *v[1:]) for v in vars_) + cat_names + var_names)
    cue_names = b''.join(c.encode() + b'\0' for c in CUES)
    wb_off = 74
    cue_off = wb_off + 64
    var_tab = cue_off + 15 * len(CUES)
    names = var_tab + 11 * len(CUES)
    xsb = (b'SDBK' + struct.pack('<HHHIIBHHHHBHHH', 0, 43, 0, 0, 0, 1, 0, len(CUES), 0, len(CUES), 1, 0,
                                 len(cue_names), 0)
           + struct.pack('<10I', 0, cue_off, names, 0, var_tab, 0, wb_off, 0, 0, 0)
           + b'Wave Bank'.ljust(64, b'\0')
           + b''.join(struct.pack('<BIIBHHB', 0, var_tab + 11 * i, 0, 0, 0, 0, 0) for i in range(len(CUES)))
           + struct.pack('<HHBHBHB', 1, 4 << 3, 0, 0, 0, 0, 0) * len(CUES) + cue_names)
    fmt = 0 | 1 << 2 | RATE << 5 | 2 << 23 | 1 << 31
    data_off, meta_off = 52, 52 + 84
    play = meta_off + 24
    xwb = (b'WBND' + struct.pack('<ii', 46, 44) + struct.pack('<10i', data_off, 84, meta_off, 24, 0, 0, 0, 0, play, len(PCM))
           + struct.pack('<ii', 0, 1) + b'Wave Bank'.ljust(64, b'\0') + struct.pack('<iii', 24, 0, 4)
           + struct.pack('<iiIiii', (RATE // 5) << 4, fmt - (1 << 32), 0, len(PCM), 0, 0) + PCM)
    write(r'Audio\AudioEngin.xgs', xgs)
    write(r'audio\Sound Bank.xsb', xsb)
    write(r'audio\Wave Bank.xwb', xwb)


def level(tokens=0):
    """XmlSerializer XML of Level_Saving_And_Loading.Datuma: start at (100,0), one static ground
    object (a 640x64 box in tile-grid space, top row of a 10x8 grid of tile 4 in sheet 0) whose top is
    at y=80 so the bike, whose wheels hang 52 below the start, drops a little onto it, the level's
    tokens in a row above the ground (as many as MenuClass registers for it) and a finish region
    (type 5) near its right end. Every other array is empty."""
    v = lambda x, y: '<X>%s</X><Y>%s</Y>' % (x, y)
    arr = lambda tag, items: ''.join('<%s>%s</%s>' % (tag, i, tag) for i in items)
    b64 = lambda b: base64.b64encode(bytes(b)).decode()
    tiles = [4 if i % 8 == 0 else 0 for i in range(80)]
    box = arr('Vector2', [v(0, 0), v(0, 64), v(640, 64), v(640, 0)])
    filled = {
        'Level_Editor_Planet': 'false', 'Level_Editor_Planet_Angle': '0', 'Level_Editor_Set': '0',
        'StartLocPlayerOne': v(100, 0), 'Camera_Min': v(-3000, -3000), 'Camera_Max': v(4000, 3000), 'Day_System': '0',
        'NumberOfObjects': '1', 'NumberOfRegions': '1', 'JointPointer': '0', 'FileVersion': '1.1',
        'objectpos': arr('Vector2', [v(320, 112)]), 'rotation': '<float>0</float>', 'vel': arr('Vector2', [v(0, 0)]),
        'Static': '<boolean>true</boolean>', 'mass': '<float>9999999</float>', 'imgid': '<int>3</int>',
        'type': '<string>platform</string>', 'friction': '<float>1</float>',
        'obj_Points': '<pointd><pointdata>%s</pointdata><ImgTiles>%s</ImgTiles><ImgLayer>%s</ImgLayer><ImgType>%s</ImgType></pointd>'
                      % (box, b64(tiles), b64(bytes(80)), b64(bytes(80))),
        'obj_Points_Pointer': '<int>4</int>', 'obj_Enabled': '<boolean>true</boolean>',
        'obj_startpoint': arr('Vector2', [v(320, 112)]), 'obj_endpoint': arr('Vector2', [v(320, 112)]),
        'regionpos': '<Rectangle>%s<Width>140</Width><Height>300</Height><Location>%s</Location><Size>%s</Size></Rectangle>'
                     % (v(460, -220), v(460, -220), v(140, 300)),
        'thetype': b64([5]), 'idnumber': b64([0]), 'region_width': '<int>140</int>', 'region_height': '<int>300</int>',
        'region_timer': '<float>0</float>', 'NumberOfTokens': str(tokens),
        'Token_Pos': arr('Vector2', [v(160 + 280 * i // max(tokens, 1), 40) for i in range(tokens)]),
        'Token_Id': b64(range(tokens))}
    for f in ('obj_OneWay', 'obj_Hurt', 'obj_IsRotating', 'obj_bounce', 'obj_slow'):
        filled[f] = '<boolean>false</boolean>'
    for f in ('obj_RotatingSpeed', 'obj_plat_speed', 'obj_plat_wait'):
        filled[f] = '<float>0</float>'
    fields = '''Level_Editor_Planet Level_Editor_Planet_Angle Level_Editor_Set StartLocPlayerOne Camera_Min Camera_Max
        Day_System NumberOfObjects NumberOfGravityFields NumberOfSwtichs NumberOfTeleporters NumberOfRegions
        NumberOfBackdrops NumberOfTurrets NumberOfRollingStones NumberOfSolders NumberOfLights NumberOfTokens
        NumberOfParticals TheCoinPos Token_Pos Token_Id light_IsPointLight light_Pos lightBrightness
        RollingStonesRotation RollingStonesPos RollingStonesVel firerate targetarea turretpos layer backdroppos
        backdropimgid backdroprotation LockTheXAxis LockTheYAxis teleporterspos linkto switchpos gravlinkto
        switchrotation switchstayon pan switchtimer Activated LastState gravpos gravity recttype on strenth rotatecam
        grav_Visible objectpos rotation vel Static mass imgid type friction obj_Points obj_Points_Pointer obj_Enabled
        obj_OneWay obj_Hurt obj_startpoint obj_endpoint obj_IsRotating obj_RotatingSpeed obj_bounce obj_slow
        obj_plat_speed obj_plat_wait regionpos thetype idnumber region_width region_height region_timer solderpos
        Joints JointPointer Partical_Type Partical_On_Col Partical_Pos FileVersion'''.split()
    body = ''.join('\n  <%s>%s</%s>' % (f, filled[f], f) if f in filled else
                   '\n  <%s>0</%s>' % (f, f) if f.startswith('NumberOf') else '\n  <%s />' % f for f in fields)
    return ('<?xml version="1.0" encoding="utf-8"?>\n<Datuma xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" '
            'xmlns:xsd="http://www.w3.org/2001/XMLSchema">%s\n</Datuma>\n' % body).encode()


def fonts():
    cmd = ['dotnet', 'mgcb', '/quiet', '/outputDir:' + OUT, '/intermediateDir:' + OUT + '.mgcb-obj',
           '/platform:DesktopGL', '/profile:Reach', '/compress:False',
           '/importer:FontDescriptionImporter', '/processor:FontDescriptionProcessor']
    cmd += ['/build:%s;fonts/%s' % (f, os.path.basename(f)) for f in FONTS]
    subprocess.run(['dotnet', 'tool', 'restore'], cwd=HERE, check=True, stdout=subprocess.DEVNULL)
    subprocess.run(cmd, cwd=HERE, check=True)


def main():
    newest = max(os.path.getmtime(f) for f in [os.path.abspath(__file__)] + FONTS)
    if os.path.exists(STAMP) and os.path.getmtime(STAMP) > newest:
        return
    for w, h, rgba, style, names in TEXTURES:
        data = png(w, h, rgba, style)
        for n in names.split('|'):
            write(n + '.png', data)
    for n in SOUNDS:
        write(n + '.xnb', sound())
    for n, p in EFFECTS.items():
        write(n + '.xnb', effect(p))
    for n, spec in PARTICLES.items():
        write(n + '.xnb', particles(spec))
    xact()
    write(r'levels\blank.map', level())
    for i, (folder, names) in enumerate((f, n) for f, ns in LEVELS.items() for n in ns.split('|')):
        write(r'Levels\%s\%s.map' % (folder, names), level(TOKENS.get(names, 0)))
        rgb = [int(255 * c) for c in colorsys.hsv_to_rgb(i / 38.0, 0.5, 0.9)]
        write(r'imgs\Levels\%s.png' % names, png(640, 280, tuple(rgb) + (255,)))
    fonts()
    open(STAMP, 'w').close()


main()
